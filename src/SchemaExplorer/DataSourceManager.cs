using System.Configuration;
using System.Reflection;

namespace SchemaExplorer {
	/// <summary>
	/// Finds the providers in the SchemaExplorer.*.dll files beside the program; lists its connection strings.
	/// </summary>
	public static class DataSourceManager {
		/// <summary>
		/// The connection strings come from the application's configuration file.
		/// </summary>
		public static IEnumerable<ConnectionStringSettings> DataSources => ConfigurationManager.ConnectionStrings.Cast<ConnectionStringSettings>();

		/// <summary>
		/// The types are only named here, not created.
		/// </summary>
		public static IEnumerable<SchemaProvider> FindProviders() => ProviderTypes().Select(type => new SchemaProvider(type.AssemblyQualifiedName));

		/// <summary>
		/// Each call creates new instances, so every provider type needs a public parameterless
		/// constructor.
		/// </summary>
		public static IDbSchemaProvider[] GetProviders() => ProviderTypes().Select(type => (IDbSchemaProvider)Activator.CreateInstance(type)).ToArray();

		/// <summary>
		/// IsAbstract also excludes interfaces, so only concrete provider classes are kept.
		/// </summary>
		static IEnumerable<Type> ProviderTypes() => Directory.GetFiles(AppContext.BaseDirectory, "SchemaExplorer.*.dll")
			.SelectMany(file => Assembly.LoadFrom(file).GetExportedTypes())
			.Where(type => !type.IsAbstract && typeof(IDbSchemaProvider).IsAssignableFrom(type));
	}

	/// <summary>
	/// A schema provider found by its type name.
	/// </summary>
	public class SchemaProvider(string typeName) {
		/// <summary>
		/// "SchemaExplorer.SqlSchemaProvider, SchemaExplorer.SqlSchemaProvider" gives
		/// "SqlSchemaProvider".
		/// </summary>
		public string DisplayName { get; } = typeName.Split(',')[0].Split('.').Last();
	}
}
