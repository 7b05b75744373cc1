/*
 * Checks that a schema read from a SQLite database file through SQLiteSchemaProvider reports the
 * expected tables, primary and foreign key counts, and column key membership. Each test calls
 * GetDatabase to build a fresh DatabaseSchema, so no state is shared between tests. NUnit skips
 * the whole fixture while the class-level Ignore attribute is present.
 */
using System;
using NUnit.Framework;

namespace SchemaExplorer.Tests
{
	[IgnoreAttribute("SQLite dependencies required.")]
	[TestFixture]
	public class SQLiteSchemaProviderTests
	{
		[Test]
		public void CreateDatabaseConnectionTest()
		{
			var database = GetDatabase();
			Assert.IsNotNull(database);
			// Five is the table count expected in the sample file, so adding or removing a table
			// there breaks this assertion.
			Assert.AreEqual(5, database.Tables.Count);
		}

		[Test]
		public void ValidateTablesExistTest()
		{
			var database = GetDatabase();
			Assert.IsTrue(database.Tables.Contains("AgentSitesSearch"));
			Assert.IsTrue(database.Tables.Contains("AgentSitesSearchParameter"));
			Assert.AreEqual(0, database.Tables["AgentSitesSearch"].PrimaryKeys.Count);
			Assert.AreEqual(1, database.Tables["AgentSitesSearch"].ForeignKeys.Count);
		}

		[Test]
		[IgnoreAttribute("There currently is a bug with the retrieval of PrimaryKeys for this provider.")]
		public void ValidateManyToManyTableTest()
		{
			var database = GetDatabase();
			Assert.IsTrue(database.Tables.Contains("AdvancedSearch"));
			Assert.IsTrue(database.Tables.Contains("Filter"));
			Assert.IsTrue(database.Tables.Contains("AdvancedSearchFilter"));

			Assert.AreEqual(1, database.Tables["AdvancedSearch"].PrimaryKeys.Count);
			Assert.AreEqual(0, database.Tables["AdvancedSearch"].ForeignKeys.Count);

			Assert.AreEqual(1, database.Tables["Filter"].PrimaryKeys.Count);
			Assert.AreEqual(0, database.Tables["Filter"].ForeignKeys.Count);

			// The link table is expected to report two primary key entries and no foreign keys.
			Assert.AreEqual(2, database.Tables["AdvancedSearchFilter"].PrimaryKeys.Count);
			Assert.AreEqual(0, database.Tables["AdvancedSearchFilter"].ForeignKeys.Count);
		}

		[Test]
		public void ValidateTableColumnsTest()
		{
			var database = GetDatabase();
			Assert.IsTrue(database.Tables.Contains("AgentSitesSearch"));
			Assert.IsTrue(database.Tables.Contains("AgentSitesSearchParameter"));

			var table = database.Tables["AgentSitesSearch"];
			// Both tables are expected to hold four columns each.
			Assert.AreEqual(4, table.Columns.Count);
			Assert.IsTrue(table.Columns.Contains("AgentSitesSearchID"));
			ColumnSchema agentSiteSearchId = table.Columns["AgentSitesSearchID"];
			Assert.IsTrue(agentSiteSearchId.IsPrimaryKeyMember);
			Assert.IsTrue(agentSiteSearchId.IsForeignKeyMember);

			var table2 = database.Tables["AgentSitesSearchParameter"];
			Assert.AreEqual(4, table2.Columns.Count);
			Assert.IsTrue(table2.Columns.Contains("AgentSitesSearchID"));
			var column = table2.Columns["AgentSitesSearchID"];
			Assert.IsFalse(column.IsPrimaryKeyMember);
			Assert.IsTrue(column.IsForeignKeyMember);
		}

		private DatabaseSchema GetDatabase()
		{
			// GetFullPath resolves the relative path against the process's current directory, so
			// the file is only found when the tests run from a directory two levels below the one
			// holding Source.
			string connectionString = String.Format(
				"data source=\"{0}\"",
				System.IO.Path.GetFullPath(@"..\..\Source\Tests\SchemaExplorer.Tests\SQLite\SQLiteSchemaProvider.db3"));

			// Each call creates a new provider and schema object, so no test sees another test's
			// instance.
			return new DatabaseSchema(new SQLiteSchemaProvider(), connectionString);
		}
	}
}
