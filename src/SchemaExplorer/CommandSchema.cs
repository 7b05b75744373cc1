namespace SchemaExplorer {
	/// <summary>
	/// A stored procedure, with its parameters and the result sets it returns.
	/// </summary>
	public class CommandSchema(DatabaseSchema database, string name) : SchemaObjectBase(database, name) {
		SchemaObjectBaseCollection<ParameterSchema> _parameters;
		SchemaObjectBaseCollection<CommandResultSchema> _commandResults;

		/// <summary>
		/// Read from the provider on first use, then kept.
		/// </summary>
		public SchemaObjectBaseCollection<ParameterSchema> Parameters => Load(ref _parameters, Provider.GetParameters, this);
		public SchemaObjectBaseCollection<CommandResultSchema> CommandResults => Load(ref _commandResults, Provider.GetCommandResults, this);
	}

	/// <summary>
	/// A parameter of a command.
	/// </summary>
	public class ParameterSchema(DatabaseSchema database, string name) : SchemaObjectBase(database, name);

	/// <summary>
	/// One result set of a command, named by its place: "1", "2", ...
	/// </summary>
	public class CommandResultSchema : SchemaObjectBase {
		public CommandResultSchema(DatabaseSchema database, string name, IEnumerable<string> columns) : base(database, name) {
			// Result columns are built at once from their names, never as primary-key members;
			// their Table is null because a command result is not tabular.
			Columns = new(columns.Select(column => new ColumnSchema(this, column, false)));
		}

		public SchemaObjectBaseCollection<ColumnSchema> Columns { get; }
	}

	/// <summary>
	/// A named property that the database keeps on a schema object.
	/// </summary>
	public class ExtendedProperty(DatabaseSchema database, string name) : SchemaObjectBase(database, name);
}
