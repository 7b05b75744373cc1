using System.Data;
using Microsoft.Data.Sqlite;

namespace SchemaExplorer {
	/// <summary>
	/// Reads a SQLite database's schema from sqlite_master and its pragmas; SQLite has no procedures or extended properties.
	/// </summary>
	public class SQLiteSchemaProvider : IDbSchemaProvider {
		public string Name => "SQLiteSchemaProvider";

		/// <summary>
		/// The underscore is escaped because LIKE treats a bare '_' as any one character; this
		/// leaves out SQLite's own tables, such as sqlite_sequence, which AUTOINCREMENT creates.
		/// </summary>
		public TableSchema[] GetTables(string connectionString, DatabaseSchema database) => Read(connectionString, "SELECT name FROM sqlite_master WHERE type = 'table' AND name NOT LIKE 'sqlite\\_%' ESCAPE '\\' ORDER BY name", row => new TableSchema(database, row.GetString(0)));

		public ViewSchema[] GetViews(string connectionString, DatabaseSchema database) => Read(connectionString, "SELECT name FROM sqlite_master WHERE type = 'view' ORDER BY name", row => new ViewSchema(database, row.GetString(0)));

		public CommandSchema[] GetCommands(string connectionString, DatabaseSchema database) => [];

		/// <summary>
		/// pk is the column's position in the primary key, or 0 when it is not a member, so any
		/// value above 0 marks a member.
		/// </summary>
		public ColumnSchema[] GetColumns(string connectionString, TabularObjectBase table) => Read(connectionString, "SELECT name, pk FROM pragma_table_info(@p0) ORDER BY cid", row => new ColumnSchema(table, row.GetString(0), row.GetInt64(1) > 0), table.Name);

		public IndexSchema[] GetIndexes(string connectionString, TableSchema table) => Read(connectionString, "SELECT name FROM pragma_index_list(@p0) ORDER BY name", row => new IndexSchema(table.Database, row.GetString(0)), table.Name);

		// SQLite keeps no key names: a key is named after its two tables.
		public TableKeySchema[] GetKeys(string connectionString, TableSchema table) => SchemaQuery.ReadKeys(new SqliteConnection(connectionString),
			@"SELECT m.name || '.' || k.id, 'FK_' || m.name || '_' || k.""table"", m.name, k.""table"", k.""from""
			FROM sqlite_master m, pragma_foreign_key_list(m.name) k
			WHERE m.type = 'table' AND (m.name = @p0 COLLATE NOCASE OR k.""table"" = @p0 COLLATE NOCASE)
			ORDER BY m.name, k.id, k.seq", table);

		public ParameterSchema[] GetParameters(string connectionString, CommandSchema command) => [];

		public CommandResultSchema[] GetCommandResults(string connectionString, CommandSchema command) => [];

		public ExtendedProperty[] GetExtendedProperties(string connectionString, SchemaObjectBase schemaObject) => [];

		/// <summary>
		/// Each read opens its own connection, which SchemaQuery.Read closes.
		/// </summary>
		static T[] Read<T>(string connectionString, string sql, Func<IDataRecord, T> make, params object[] values) => SchemaQuery.Read(new SqliteConnection(connectionString), sql, make, values);
	}
}
