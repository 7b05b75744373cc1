using NUnit.Framework;

namespace SchemaExplorer.Tests {
	/// <summary>
	/// Finding the providers beside the program, and the configured data sources.
	/// </summary>
	[TestFixture]
	public class DataSourceManagerTests {
		[Test]
		public void FindsProvidersAndDataSources() {
			var names = new[] { "SQLiteSchemaProvider", "SqlSchemaProvider" };
			CollectionAssert.AreEquivalent(names, DataSourceManager.FindProviders().Select(provider => provider.DisplayName));
			// A null provider is enough because GetProviders does not use it.
			CollectionAssert.AreEquivalent(names, new DatabaseSchema(null, null).GetProviders().Select(provider => provider.Name));
			// The test configuration must hold a connection string of this name.
			Assert.IsTrue(DataSourceManager.DataSources.Any(dataSource => dataSource.Name == "PetShopSQLServer"));
		}
	}
}
