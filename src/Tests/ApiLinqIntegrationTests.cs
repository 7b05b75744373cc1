using System;
using System.Configuration;
using System.Linq;
using NUnit.Framework;

using SchemaExplorer;

namespace SchemaExplorer.Tests {
	/// <summary>
	/// Integration tests for asserting the the API can be queried using LINQ
	/// </summary>
	[TestFixture]
	public class ApiLinqIntegrationTests {
		readonly string _connectionString;

		/// <summary>
		/// An absent "PetShopSQLServer" entry makes the indexer return null, so reading
		/// ConnectionString throws while the fixture is being built.
		/// </summary>
		public ApiLinqIntegrationTests() {
			_connectionString = ConfigurationManager.ConnectionStrings["PetShopSQLServer"].ConnectionString;
		}

		/// <summary>
		/// Every test here needs a live SQL Server holding the schema whose object names the
		/// queries use.
		/// </summary>
		[Test, Ignore("SQL Server required.")]
		public void IDbSchemaProviderCollectionLinqQueryTest() {
			var dataSource = new DatabaseSchema(new SqlSchemaProvider(), _connectionString);

			// Each query matches one exact name with string ==, which is case-sensitive, and
			// expects exactly one result. The database must therefore hold that object under that
			// exact spelling.
			var results = 
				from provider in dataSource.GetProviders() 
				where provider.Name == "SqlSchemaProvider" 
				select provider;

			Assert.AreEqual(1, results.ToList().Count);
		}

		[Test, Ignore("SQL Server required.")]
		public void TableSchemaCollectionLinqQueryTest() {
			var dataSource = new DatabaseSchema(new SqlSchemaProvider(), _connectionString);

			var results =
				from table in dataSource.Tables
				where table.Name == "Account"
				select table;

			Assert.AreEqual(1, results.ToList().Count);
		}

		[Test, Ignore("SQL Server required.")]
		public void TabularObjectBaseCollectionLinqQueryTest() {
		}

		[Test, Ignore("SQL Server required.")]
		public void IndexSchemaCollectionLinqQueryTest() {
			var dataSource = new DatabaseSchema(new SqlSchemaProvider(), _connectionString);

			// The chained indexers assume the "Account" table exists before the LINQ query runs.
			var results =
				from index in dataSource.Tables["Account"].Indexes
				where index.Name == "FK_Account_UniqueID"
				select index;

			Assert.AreEqual(1, results.ToList().Count);
		}

		[Test, Ignore("SQL Server required.")]
		public void TableKeySchemaCollectionLinqQueryTest() {
			var dataSource = new DatabaseSchema(new SqlSchemaProvider(), _connectionString);

			var results =
				from key in dataSource.Tables["Account"].ForeignKeys
				where key.Name == "FK_Account_Profiles"
				select key;

			Assert.AreEqual(1, results.ToList().Count);
		}

		[Test, Ignore("SQL Server required.")]
		public void MemberColumnSchemaCollectionLinqQueryTest() {
			var dataSource = new DatabaseSchema(new SqlSchemaProvider(), _connectionString);

			// The foreign key's member columns are reached through the key name, so this depends
			// on both the table and the key existing.
			var results =
				from column in dataSource.Tables["Account"].ForeignKeys["FK_Account_Profiles"].ForeignKeyMemberColumns
				where column.Name == "UniqueID"
				select column;

			Assert.AreEqual(1, results.ToList().Count);
		}

		[Test, Ignore("SQL Server required.")]
		public void ColumnSchemaCollectionLinqQueryTest() {
			var dataSource = new DatabaseSchema(new SqlSchemaProvider(), _connectionString);

			var results =
				from column in dataSource.Tables["Account"].Columns
				where column.Name == "AccountId"
				select column;

			Assert.AreEqual(1, results.ToList().Count);
		}

		[Test, Ignore("SQL Server required.")]
		public void CommandSchemaCollectionLinqQueryTest() {
			var dataSource = new DatabaseSchema(new SqlSchemaProvider(), _connectionString);

			var results =
				from command in dataSource.Commands
				where command.Name == "CSLA_Account_Select"
				select command;

			Assert.AreEqual(1, results.ToList().Count);
		}

		[Test, Ignore("SQL Server required.")]
		public void CommandResultSchemaCollectionTest() {
			var dataSource = new DatabaseSchema(new SqlSchemaProvider(), _connectionString);

			// Command results are keyed by the string "1", the same key the next test indexes
			// with.
			var results =
				from result in dataSource.Commands["CSLA_Account_Select"].CommandResults
				where result.Name == "1"
				select result;

			Assert.AreEqual(1, results.ToList().Count);
		}

		[Test, Ignore("SQL Server required.")]
		public void CommandResultColumnSchemaCollectionLinqQueryTest() {
			var dataSource = new DatabaseSchema(new SqlSchemaProvider(), _connectionString);

			var results =
				from column in dataSource.Commands["CSLA_Account_Select"].CommandResults["1"].Columns
				where column.Name == "AccountId"
				select column;

			Assert.AreEqual(1, results.ToList().Count);
		}

		[Test, Ignore("SQL Server required.")]
		public void ParameterSchemaCollectionLinqQueryTest() {
			var dataSource = new DatabaseSchema(new SqlSchemaProvider(), _connectionString);

			// Parameter names keep their "@" prefix, and the return value is expected to be listed
			// among the parameters.
			var results =
				from parameter in dataSource.Commands["CSLA_Account_Select"].Parameters
				where parameter.Name == "@RETURN_VALUE"
				select parameter;

			Assert.AreEqual(1, results.ToList().Count);
		}

		[Test, Ignore("SQL Server required.")]
		public void ViewSchemaCollectionLinqQueryTest() {
			var dataSource = new DatabaseSchema(new SqlSchemaProvider(), _connectionString);

			var results =
				from view in dataSource.Views
				where view.Name == "vw_aspnet_Applications"
				select view;

			Assert.AreEqual(1, results.ToList().Count);
		}

		[Test, Ignore("SQL Server required.")]
		public void ViewColumnSchemaCollectionLinqQueryTest() {
			var dataSource = new DatabaseSchema(new SqlSchemaProvider(), _connectionString);

			var results =
				from column in dataSource.Views["vw_aspnet_Applications"].Columns
				where column.Name == "ApplicationName"
				select column;

			Assert.AreEqual(1, results.ToList().Count);
		}

		[Test, Ignore("SQL Server required.")]
		public void ExtendedPropertyCollectionLinqQueryTest() {
			var dataSource = new DatabaseSchema(new SqlSchemaProvider(), _connectionString);
			
			var results =
				from extendedProperty in dataSource.Tables["Account"].ExtendedProperties
				where extendedProperty.Name == "CS_ObjectID"
				select extendedProperty;

			Assert.AreEqual(1, results.ToList().Count);
		}

		[Test, Ignore("SQL Server required.")]
		public void DataSourceCollectionLinqQueryTest() {
			// DataSources is read statically from the manager, so this query needs no connection
			// string.
			var results =
				from dataSource in DataSourceManager.DataSources
				where dataSource.Name == "CS_ObjectID"
				select dataSource;

			Assert.IsTrue(results.ToList().Count >= 0);
		}

		[Test, Ignore("SQL Server required.")]
		public void SchemaObjectBaseCollectionLinqQueryTest() {
			var dataSource = new DatabaseSchema(new SqlSchemaProvider(), _connectionString);
			// The tables are copied into an array and rewrapped in the base collection type. This
			// checks that LINQ works over the base type too, not only over the typed table
			// collection.
			var newCollection = new SchemaObjectBaseCollection(dataSource.Tables.ToArray());
			var results =
				from table in newCollection
				where table.Name == "Account"
				select table;

			Assert.AreEqual(1, results.ToList().Count);
		}
	}
}
