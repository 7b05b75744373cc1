using SchemaExplorer;

// The argument count is tested inside the match, so a wrong number of arguments gets the usage
// message, just as an unknown provider name does.
var provider = DataSourceManager.GetProviders().FirstOrDefault(provider => args.Length == 2 && provider.Name == args[0]);
if (provider == null) {
	Console.WriteLine("usage: Example PROVIDER CONNECTION-STRING; providers: " + string.Join(", ", DataSourceManager.FindProviders().Select(found => found.DisplayName)));
	return 1;
}
string Names(IEnumerable<SchemaObjectBase> items) => string.Join(", ", items.Select(item => item.Name));
var database = new DatabaseSchema(provider, args[1]);
foreach (var table in database.Tables) {
	Console.WriteLine("table " + table.Name);
	foreach (var column in table.Columns)
		Console.WriteLine($"  {column.Name}{(column.IsPrimaryKeyMember ? " PK" : "")}{(column.IsForeignKeyMember ? " FK" : "")}");
	foreach (var key in table.ForeignKeys)
		Console.WriteLine($"  {key.Name}: {Names(key.ForeignKeyMemberColumns)} -> {key.PrimaryKeyTable?.Name}");
}
foreach (var view in database.Views)
	Console.WriteLine($"view {view.Name}: {Names(view.Columns)}");
foreach (var command in database.Commands)
	Console.WriteLine($"command {command.Name}: {Names(command.Parameters)}");
return 0;
