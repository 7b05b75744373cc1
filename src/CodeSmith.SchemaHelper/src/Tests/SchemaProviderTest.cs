using System;
using NUnit.Framework;
using System.Linq;

namespace SchemaExplorer.Tests
{
	/// <summary>
	/// These tests only check that provider discovery and construction succeed without a database
	/// connection.
	/// </summary>
	[TestFixture]
	public class SchemaProviderTest
	{
		[Test]
		public void ListProviders()
		{
			var providers = DataSourceManager.GetProviders();
        
			Assert.IsNotNull(providers);
		}
        
		[Test]
		public void FindProviders()
		{
			var providers = DataSourceManager.FindProviders().ToList();
			
			Assert.IsNotNull(providers);
		}

		[Test]
		public void DataSourceProvider()
		{
			var provider = new SchemaProvider(@"SchemaExplorer.SqlSchemaProvider, SchemaExplorer.SqlSchemaProvider, Version=6.0.0.0, Culture=neutral, PublicKeyToken=9fd61cdb91609a7a");

			Assert.IsNotNull(provider);
			// The expected display name matches the short type name at the start of the string
			// above, so renaming either breaks this assertion.
			Assert.AreEqual("SqlSchemaProvider", provider.DisplayName);
		}
	}
}
