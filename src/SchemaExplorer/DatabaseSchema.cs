namespace SchemaExplorer {
	/// <summary>
	/// A database, read through its schema provider.
	/// </summary>
	public class DatabaseSchema : SchemaObjectBase {
		internal IDbSchemaProvider _provider;
		internal string _connectionString;
		SchemaObjectBaseCollection<TableSchema> _tables;
		SchemaObjectBaseCollection<ViewSchema> _views;
		SchemaObjectBaseCollection<CommandSchema> _commands;

		/// <summary>
		/// The base gets a null database, so _database is set to this afterwards; Provider and Load
		/// read through _database, making the database its own owner.
		/// </summary>
		public DatabaseSchema(IDbSchemaProvider provider, string connectionString) : base(null, null) {
			_provider = provider;
			_connectionString = connectionString;
			_database = this;
		}

		public string ConnectionString => _connectionString;
		public SchemaObjectBaseCollection<TableSchema> Tables => Load(ref _tables, Provider.GetTables, this);
		public SchemaObjectBaseCollection<ViewSchema> Views => Load(ref _views, Provider.GetViews, this);
		public SchemaObjectBaseCollection<CommandSchema> Commands => Load(ref _commands, Provider.GetCommands, this);

		/// <summary>
		/// This never touches the database's provider, so it works even when that provider is null.
		/// </summary>
		public IDbSchemaProvider[] GetProviders() => DataSourceManager.GetProviders();
	}
}
