using Microsoft.Data.Sqlite;
using NUnit.Framework;

namespace SchemaExplorer.Tests {
	/// <summary>
	/// Reads a SQLite database made here: a table referring to another, an index and a view.
	/// </summary>
	[TestFixture]
	public class SQLiteSchemaReadingTests {
		/// <summary>
		/// The temporary file starts empty, and SQLite builds the database in it.
		/// </summary>
		string _file = Path.GetTempFileName();
		DatabaseSchema _database;

		[OneTimeSetUp]
		public void CreateDatabase() {
			using var connection = new SqliteConnection("Data Source=" + _file);
			connection.Open();
			using var command = connection.CreateCommand();
			// AUTOINCREMENT creates sqlite_sequence, which GetTables must leave out; the lowercase
			// "category" checks that names resolve regardless of case.
			command.CommandText = @"CREATE TABLE Category (CategoryId INTEGER PRIMARY KEY AUTOINCREMENT);
				CREATE TABLE Product (ProductId INTEGER PRIMARY KEY, CategoryId REFERENCES category, Name TEXT);
				CREATE INDEX IX_Product_Name ON Product (Name);
				CREATE VIEW ProductName AS SELECT ProductId, Name FROM Product;";
			command.ExecuteNonQuery();
			// Every read opens a new connection on this string, so the file must stay until
			// teardown.
			_database = new DatabaseSchema(new SQLiteSchemaProvider(), connection.ConnectionString);
		}

		[OneTimeTearDown]
		public void DeleteDatabase() => File.Delete(_file);

		[Test]
		public void ReadsTablesColumnsIndexesAndViews() {
			// The order is exact because the tables are read ordered by name.
			CollectionAssert.AreEqual(new[] { "Category", "Product" }, _database.Tables.Select(table => table.Name));
			var product = _database.Tables["Product"];
			CollectionAssert.AreEqual(new[] { "ProductId", "CategoryId", "Name" }, product.Columns.Select(column => column.Name));
			Assert.IsTrue(product.Indexes.Contains("IX_Product_Name"));
			CollectionAssert.AreEqual(new[] { "ProductId", "Name" }, _database.Views["ProductName"].Columns.Select(column => column.Name));
			Assert.IsNull(_database.Tables["Missing"]);
		}

		[Test]
		public void ReadsKeysOnBothSides() {
			var category = _database.Tables["Category"];
			var product = _database.Tables["Product"];
			var key = product.ForeignKeys.Single();
			// The name keeps the referenced table's case as it was written in the REFERENCES
			// clause.
			Assert.AreEqual("FK_Product_category", key.Name);
			Assert.AreSame(category, key.PrimaryKeyTable);
			Assert.AreSame(key.ForeignKeyMemberColumns.Single(), product.Columns["CategoryId"]);
			// The same key seen from the other side.
			Assert.AreSame(product, category.PrimaryKeys.Single().ForeignKeyTable);
			// The key must not show up on the wrong side of either table.
			Assert.AreEqual(0, product.PrimaryKeys.Count + category.ForeignKeys.Count);
			Assert.IsTrue(product.Columns["ProductId"].IsPrimaryKeyMember);
			Assert.IsFalse(product.Columns["ProductId"].IsForeignKeyMember);
			Assert.IsTrue(product.Columns["CategoryId"].IsForeignKeyMember);
			Assert.IsFalse(product.Columns["CategoryId"].IsPrimaryKeyMember);
		}
	}
}
