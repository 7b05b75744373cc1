namespace SchemaExplorer {
	/// <summary>
	/// A named object of a database's schema; what it holds is read from the database's provider on first use.
	/// </summary>
	public abstract class SchemaObjectBase(DatabaseSchema database, string name) {
		protected DatabaseSchema _database = database;
		SchemaObjectBaseCollection<ExtendedProperty> _extendedProperties;

		public string Name { get; } = name;
		public DatabaseSchema Database => _database;
		public SchemaObjectBaseCollection<ExtendedProperty> ExtendedProperties => Load(ref _extendedProperties, Provider.GetExtendedProperties, this);
		/// <summary>
		/// For a DatabaseSchema, _database is the object itself.
		/// </summary>
		protected IDbSchemaProvider Provider => _database._provider;

		protected SchemaObjectBaseCollection<T> Load<T, TOwner>(ref SchemaObjectBaseCollection<T> items, Func<string, TOwner, T[]> read, TOwner owner) where T : SchemaObjectBase {
			// Only a null field triggers a read, so an empty result is kept and never read again;
			// if the read throws, the field stays null and the next access tries again.
			return items ??= new SchemaObjectBaseCollection<T>(read(_database._connectionString, owner));
		}
	}

	/// <summary>
	/// Schema objects found by name, as the database finds them: case does not count.
	/// </summary>
	public class SchemaObjectBaseCollection<T>(IEnumerable<T> items) : List<T>(items) where T : SchemaObjectBase {
		/// <summary>
		/// Returns null when no item matches, and the first match when names differ only by case.
		/// </summary>
		public T this[string name] => Find(item => string.Equals(item.Name, name, StringComparison.OrdinalIgnoreCase));

		/// <summary>
		/// Takes a name rather than an item, and relies on the indexer's null for a missing name.
		/// </summary>
		public bool Contains(string name) => this[name] != null;
	}

	/// <summary>
	/// Schema objects of any kind.
	/// </summary>
	public class SchemaObjectBaseCollection(IEnumerable<SchemaObjectBase> items) : SchemaObjectBaseCollection<SchemaObjectBase>(items);
}
