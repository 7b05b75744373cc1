using System.Data;
using Microsoft.Data.SqlClient;

namespace SchemaExplorer {
	/// <summary>
	/// Reads a SQL Server database's schema from its catalog views.
	/// </summary>
	public class SqlSchemaProvider : IDbSchemaProvider {
		public string Name => "SqlSchemaProvider";

		public TableSchema[] GetTables(string connectionString, DatabaseSchema database) => Read(connectionString, "SELECT name FROM sys.tables ORDER BY name", row => new TableSchema(database, row.GetString(0)));

		public ViewSchema[] GetViews(string connectionString, DatabaseSchema database) => Read(connectionString, "SELECT name FROM sys.views ORDER BY name", row => new ViewSchema(database, row.GetString(0)));

		public CommandSchema[] GetCommands(string connectionString, DatabaseSchema database) => Read(connectionString, "SELECT name FROM sys.procedures ORDER BY name", row => new CommandSchema(database, row.GetString(0)));

		/// <summary>
		/// The subquery counts the primary-key indexes that hold the column, so a non-zero count
		/// marks a member; COUNT(*) comes back as an int, hence GetInt32.
		/// </summary>
		public ColumnSchema[] GetColumns(string connectionString, TabularObjectBase table) => Read(connectionString,
			@"SELECT c.name, (SELECT COUNT(*) FROM sys.indexes i JOIN sys.index_columns ic ON ic.object_id = i.object_id AND ic.index_id = i.index_id
				WHERE i.object_id = c.object_id AND i.is_primary_key = 1 AND ic.column_id = c.column_id)
			FROM sys.columns c WHERE c.object_id = OBJECT_ID(@p0) ORDER BY c.column_id",
			row => new ColumnSchema(table, row.GetString(0), row.GetInt32(1) > 0), table.Name);

		/// <summary>
		/// A heap's row in sys.indexes has a null name; that row is not an index and is left out.
		/// </summary>
		public IndexSchema[] GetIndexes(string connectionString, TableSchema table) => Read(connectionString, "SELECT name FROM sys.indexes WHERE object_id = OBJECT_ID(@p0) AND name IS NOT NULL ORDER BY name", row => new IndexSchema(table.Database, row.GetString(0)), table.Name);

		/// <summary>
		/// The constraint name serves as both id and name, and ordering by constraint_column_id
		/// keeps the member columns in key order.
		/// </summary>
		public TableKeySchema[] GetKeys(string connectionString, TableSchema table) => SchemaQuery.ReadKeys(new SqlConnection(connectionString),
			@"SELECT k.name, k.name, OBJECT_NAME(k.parent_object_id), OBJECT_NAME(k.referenced_object_id), COL_NAME(c.parent_object_id, c.parent_column_id)
			FROM sys.foreign_keys k JOIN sys.foreign_key_columns c ON c.constraint_object_id = k.object_id
			WHERE OBJECT_ID(@p0) IN (k.parent_object_id, k.referenced_object_id) ORDER BY k.name, c.constraint_column_id", table);

		public ParameterSchema[] GetParameters(string connectionString, CommandSchema command) {
			using var connection = new SqlConnection(connectionString);
			// The list holds whatever DeriveParameters reports, the return value included.
			return Derive(connection, command).Parameters.Cast<SqlParameter>().Select(parameter => new ParameterSchema(command.Database, parameter.ParameterName)).ToArray();
		}

		public CommandResultSchema[] GetCommandResults(string connectionString, CommandSchema command) {
			using var connection = new SqlConnection(connectionString);
			var sqlCommand = Derive(connection, command);
			// Every derived parameter needs a value before the call can be sent; with SchemaOnly
			// only the shape of the results is read.
			foreach (SqlParameter parameter in sqlCommand.Parameters)
				parameter.Value = DBNull.Value;
			using var reader = sqlCommand.ExecuteReader(CommandBehavior.SchemaOnly);
			var results = new List<CommandResultSchema>();
			do {
				// Result sets with no columns are skipped, so the names stay consecutive: the
				// third set, after a columnless second one, is named "2".
				if (reader.FieldCount > 0)
					results.Add(new CommandResultSchema(command.Database, (results.Count + 1).ToString(), Enumerable.Range(0, reader.FieldCount).Select(reader.GetName)));
			} while (reader.NextResult());
			return results.ToArray();
		}

		public ExtendedProperty[] GetExtendedProperties(string connectionString, SchemaObjectBase schemaObject) {
			// A column's properties are kept on its table, under the column's id.
			var column = schemaObject as ColumnSchema;
			// For an object that is not a column, @p1 is null, so COLUMNPROPERTY is null and
			// ISNULL picks minor_id 0, the object's own properties.
			return Read(connectionString,
				@"SELECT name FROM sys.extended_properties
				WHERE class = 1 AND major_id = OBJECT_ID(@p0) AND minor_id = ISNULL(COLUMNPROPERTY(major_id, @p1, 'ColumnId'), 0) ORDER BY name",
				row => new ExtendedProperty(schemaObject.Database, row.GetString(0)), column == null ? schemaObject.Name : column.Table?.Name, column?.Name);
		}

		static T[] Read<T>(string connectionString, string sql, Func<IDataRecord, T> make, params object[] values) => SchemaQuery.Read(new SqlConnection(connectionString), sql, make, values);

		/// <summary>
		/// The connection is opened here and left open for the caller's command; the caller owns it
		/// and disposes it.
		/// </summary>
		static SqlCommand Derive(SqlConnection connection, CommandSchema command) {
			var sqlCommand = new SqlCommand(command.Name, connection) { CommandType = CommandType.StoredProcedure };
			connection.Open();
			SqlCommandBuilder.DeriveParameters(sqlCommand);
			return sqlCommand;
		}
	}
}
