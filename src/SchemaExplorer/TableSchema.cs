namespace SchemaExplorer {
	/// <summary>
	/// A table or a view: an object with columns.
	/// </summary>
	public abstract class TabularObjectBase(DatabaseSchema database, string name) : SchemaObjectBase(database, name) {
		SchemaObjectBaseCollection<ColumnSchema> _columns;

		/// <summary>
		/// The provider gets the table or view itself and reads by its name.
		/// </summary>
		public SchemaObjectBaseCollection<ColumnSchema> Columns => Load(ref _columns, Provider.GetColumns, this);
	}

	/// <summary>
	/// A table, with its indexes and the keys on either side of it.
	/// </summary>
	public class TableSchema(DatabaseSchema database, string name) : TabularObjectBase(database, name) {
		SchemaObjectBaseCollection<IndexSchema> _indexes;
		SchemaObjectBaseCollection<TableKeySchema> _keys;

		public SchemaObjectBaseCollection<IndexSchema> Indexes => Load(ref _indexes, Provider.GetIndexes, this);
		/// <summary>
		/// Both lists filter the one key query by reference; this works because a key resolves its
		/// tables through database.Tables, which holds the same cached instances. A key whose table
		/// is not found appears in neither list.
		/// </summary>
		public SchemaObjectBaseCollection<TableKeySchema> ForeignKeys => new(Keys.Where(key => key.ForeignKeyTable == this));
		public SchemaObjectBaseCollection<TableKeySchema> PrimaryKeys => new(Keys.Where(key => key.PrimaryKeyTable == this));
		/// <summary>
		/// One query returns the keys on both sides of the table.
		/// </summary>
		SchemaObjectBaseCollection<TableKeySchema> Keys => Load(ref _keys, Provider.GetKeys, this);
	}

	/// <summary>
	/// A view.
	/// </summary>
	public class ViewSchema(DatabaseSchema database, string name) : TabularObjectBase(database, name);

	/// <summary>
	/// A column of a table, a view or a command's result.
	/// </summary>
	public class ColumnSchema(SchemaObjectBase owner, string name, bool isPrimaryKeyMember) : SchemaObjectBase(owner.Database, name) {
		/// <summary>
		/// Null for a command result's columns, which are therefore never foreign-key members.
		/// </summary>
		public TabularObjectBase Table { get; } = owner as TabularObjectBase;
		public bool IsPrimaryKeyMember { get; } = isPrimaryKeyMember;
		/// <summary>
		/// The match is by name and ignores case; asking loads the table's keys and columns.
		/// </summary>
		public bool IsForeignKeyMember => Table is TableSchema table && table.ForeignKeys.Any(key => key.ForeignKeyMemberColumns.Contains(Name));
	}

	/// <summary>
	/// A foreign key: its columns in the foreign-key table refer to the primary-key table.
	/// </summary>
	public class TableKeySchema(DatabaseSchema database, string name, string foreignKeyTable, string primaryKeyTable, IEnumerable<string> foreignKeyMemberColumns) : SchemaObjectBase(database, name) {
		/// <summary>
		/// The lookup ignores case, so a key written against "category" resolves to the Category
		/// table.
		/// </summary>
		public TableSchema ForeignKeyTable { get; } = database.Tables[foreignKeyTable];
		public TableSchema PrimaryKeyTable { get; } = database.Tables[primaryKeyTable];
		public SchemaObjectBaseCollection<ColumnSchema> ForeignKeyMemberColumns { get; } = new(foreignKeyMemberColumns.Select(column => database.Tables[foreignKeyTable].Columns[column]));
	}

	/// <summary>
	/// An index of a table.
	/// </summary>
	public class IndexSchema(DatabaseSchema database, string name) : SchemaObjectBase(database, name);
}
