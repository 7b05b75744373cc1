using System;
using System.Configuration;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Reflection;
using NUnit.Framework;

using SchemaExplorer;

namespace SchemaExplorer.Tests {
    /// <summary>
    /// Implementation specific tests for the DatabaseSchema class.
    /// </summary>
    [TestFixture]
    public class DatabaseSchemaTests {
        readonly string _connectionString;

        public DatabaseSchemaTests() {
            _connectionString =  ConfigurationManager.ConnectionStrings["PetShopSQLServer"].ConnectionString;
        }

        [Test, Ignore("SQL Server required.")]
        public void TablesCountTest() {
            // The timer starts before construction, so the printed time covers loading the schema
            // and reading the count.
            Stopwatch sw = Stopwatch.StartNew();
            DatabaseSchema schema = new DatabaseSchema(new SqlSchemaProvider(), _connectionString);
            // The schema must hand back the connection string exactly as it was given.
            Assert.AreEqual(_connectionString, schema.ConnectionString);
            Assert.IsTrue(schema.Tables.Count > 0);

            Console.WriteLine("Time: {0} ms", sw.ElapsedMilliseconds);
        }

        [Test, Ignore("SQL Server required.")]
        public void ViewCountTest() {
            Stopwatch sw = Stopwatch.StartNew();

            DatabaseSchema schema = new DatabaseSchema(new SqlSchemaProvider(), _connectionString);
            Assert.AreEqual(_connectionString, schema.ConnectionString);
            Assert.IsTrue(schema.Views.Count > 0);

            Console.WriteLine("Time: {0} ms", sw.ElapsedMilliseconds);
        }

        [Test, Ignore("SQL Server required.")]
        public void CommandCountTest() {
            Stopwatch sw = Stopwatch.StartNew();

            DatabaseSchema schema = new DatabaseSchema(new SqlSchemaProvider(), _connectionString);
            Assert.AreEqual(_connectionString, schema.ConnectionString);
            Assert.IsTrue(schema.Commands.Count > 0);

            Console.WriteLine("Time: {0} ms", sw.ElapsedMilliseconds);
        }

        [Test, Ignore("SQL Server required.")]
        public void TestLicensingIntegrationTest() {
            // return a Database without using the constructor
            DatabaseSchema db = FormatterServices.GetUninitializedObject(typeof(DatabaseSchema)) as DatabaseSchema;
            // The constructor was skipped, so the fields it would fill are set here by reflection.
            // They are matched by type or by exact private name, and a renamed field would simply
            // stay unset.
            FieldInfo[] Fields = typeof(DatabaseSchema).GetFields(BindingFlags.NonPublic | BindingFlags.Instance);

            SqlSchemaProvider sql = new SqlSchemaProvider();

            foreach (FieldInfo field in Fields) {
                if (field.FieldType == typeof(IDbSchemaProvider)) {
                    field.SetValue(db, sql);
                }
                if (field.Name == "_providerType") {
                    field.SetValue(db, typeof(SqlSchemaProvider));
                }
                if (field.Name == "_database") {
                    // The schema's database reference points to the schema itself.
                    field.SetValue(db, db);
                }
                if (field.Name == "_connectionString") {
                    field.SetValue(db, "connection string");
                }
            }

            // The provider is called directly with the configured connection string. The string
            // stored in the field above is not used for this call.
            CommandSchema[] commandSchemas = sql.GetCommands(_connectionString, db);

            Assert.IsTrue(commandSchemas.Length > 0);
        }
    }
}
