namespace SchemaExplorer {
	/// <summary>
	/// Reads the schema of one kind of database.
	/// </summary>
	public interface IDbSchemaProvider {
		/// <summary>
		/// The name the example program matches against its first argument.
		/// </summary>
		string Name { get; }
		/// <summary>
		/// A provider returns an empty array for a kind of object its database lacks.
		/// </summary>
		TableSchema[] GetTables(string connectionString, DatabaseSchema database);
		ViewSchema[] GetViews(string connectionString, DatabaseSchema database);
		CommandSchema[] GetCommands(string connectionString, DatabaseSchema database);
		ColumnSchema[] GetColumns(string connectionString, TabularObjectBase table);
		IndexSchema[] GetIndexes(string connectionString, TableSchema table);
		TableKeySchema[] GetKeys(string connectionString, TableSchema table);
		ParameterSchema[] GetParameters(string connectionString, CommandSchema command);
		CommandResultSchema[] GetCommandResults(string connectionString, CommandSchema command);
		ExtendedProperty[] GetExtendedProperties(string connectionString, SchemaObjectBase schemaObject);
	}
}
