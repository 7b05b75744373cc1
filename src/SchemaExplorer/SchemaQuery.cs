using System.Data;
using System.Data.Common;

namespace SchemaExplorer {
	/// <summary>
	/// Runs a schema provider's catalog query on its own connection, the values given as @p0, @p1, ...
	/// </summary>
	public static class SchemaQuery {
		public static T[] Read<T>(DbConnection connection, string sql, Func<IDataRecord, T> make, params object[] values) {
			// The query takes ownership of the connection and disposes it, even when the query
			// fails.
			using (connection)
			using (var command = connection.CreateCommand()) {
				command.CommandText = sql;
				for (int i = 0; i < values.Length; i++) {
					var parameter = command.CreateParameter();
					parameter.ParameterName = "@p" + i;
					// A null value is sent as SQL NULL, which ADO.NET expresses as DBNull.
					parameter.Value = values[i] ?? DBNull.Value;
					command.Parameters.Add(parameter);
				}
				connection.Open();
				using var reader = command.ExecuteReader();
				var items = new List<T>();
				// Every row is read before the connection is closed, so the result outlives it.
				while (reader.Read())
					items.Add(make(reader));
				return items.ToArray();
			}
		}

		// Each row: key id, key name, foreign-key table, primary-key table, member column; in member order.
		public static TableKeySchema[] ReadKeys(DbConnection connection, string sql, TableSchema table) => Read(connection, sql, row => Enumerable.Range(0, 5).Select(row.GetString).ToArray(), table.Name)
			.GroupBy(row => row[0])
			.Select(key => new TableKeySchema(table.Database, key.First()[1], key.First()[2], key.First()[3], key.Select(row => row[4])))
			.ToArray();
	}
}
