/*
 * Tests for the generic table scenario cover table setup, schema generation, inserting, updating,
 * filtering, sorting and removing rows, changing properties, and the Refresh/Terminate/TearDown
 * lifecycle. Most tests follow the same order: Setup creates the table, CreateRows builds row
 * data, InsertOrUpdateRows stores it, and the rows are read back through FilterGenericTable or
 * LoadData. FilterGenericTable returns a DataSet, while LoadData fills GenericTable.Data. Rows
 * move between the table's data form and an editable DataSet through ToDataSet and FromDataSet, so
 * a test can change a cell and send the whole set back. Each test builds its own scenario, and no
 * state is shared between tests in this class.
 */
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using TestScenarios.GenericTables;
using Torvonix.Foundation.BusinessObjects;
using Torvonix.Foundation.BusinessObjects.GenericTables;
using Torvonix.Foundation.BusinessObjects.QueryObject;
using Torvonix.Foundation.Common;
using Torvonix.Foundation.Common.Base;
using Torvonix.Foundation.Common.Helpers;

namespace TestScenarios.Tests
{
    [TestClass]
    public class GenericTableScenarioTests
    {
        /// <summary>
        /// Setup must come before the insert because it creates the table and, by default, its
        /// schema. The test at 78 shows that rows are refused while no schema exists.
        /// </summary>
        private static GenericTableScenario SetupWithRows(int numberOfRows)
        {
            GenericTableScenario scenario = new GenericTableScenario();
            scenario.Setup();
            scenario.InsertOrUpdateRows(scenario.CreateRows(numberOfRows));
            return scenario;
        }

        /// <summary>
        /// Any value that is not a string, including DBNull, comes back as null because of the "as"
        /// cast.
        /// </summary>
        private static string[] Column(DataSet dataSet, string name)
        {
            return dataSet.Tables[0].Rows.Cast<DataRow>().Select(r => r[name] as string).ToArray();
        }

        [TestMethod]
        public void SetupWithDefaultPropertiesCreatesFourColumnsAndTheSchema()
        {
            GenericTableScenario scenario = new GenericTableScenario();
            scenario.Setup();

            Assert.AreEqual(UniversalState.Active, scenario.GenericTable.UniversalState);
            // With no properties given, the default table is expected to have K1 to K4 in that
            // order, with only K1 to K3 as keys.
            CollectionAssert.AreEqual(new[] { "K1", "K2", "K3", "K4" }, scenario.GenericTable.GenericTableProperties.Select(p => p.Name).ToArray());
            CollectionAssert.AreEqual(new[] { "K1", "K2", "K3" }, scenario.GenericTable.GenericTableProperties.Where(p => p.IsKey).Select(p => p.Name).ToArray());
            DataSet data = scenario.FilterGenericTable();
            Assert.AreEqual(0, data.Tables[0].Rows.Count);
            // CreatedBy and LastServiceHistoryId are not among the four properties, so the
            // generated schema adds them as bookkeeping columns next to the declared ones.
            Assert.IsTrue(new[] { "K1", "K4", "CreatedBy", "LastServiceHistoryId" }.All(c => data.Tables[0].Columns.Contains(c)));
        }

        [TestMethod]
        public void SetupWithGivenPropertiesAndCreateRowsOverEachNativeType()
        {
            // VarChar appears twice so that two string columns can be checked against each other
            // at 71.
            string[] scalarTypes = { "VarChar", "VarChar", "Int", "BigInt", "SmallInt", "Bit", "DateTime", "Decimal", "Float", "VarBinary", "Time" };
            GenericTablePropertiesCollection properties = new GenericTablePropertiesCollection();
            for (int i = 0; i < scalarTypes.Length; i++)
            {
                // The Int column names its scalar type only: CreateRows looks it up.
                ScalarType scalarType = scalarTypes[i] == "Int" ? new ScalarType { Name = "Int" } : Utilities.GetScalarTypeByName(scalarTypes[i]);
                // Only C0 is a key. Size 16 applies to every column: the test expects it to cap
                // the VarBinary byte count (69) and the VarChar length (72).
                properties.Add(new GenericTableProperty { Name = "C" + i, IsKey = i == 0, Position = i, ScalarType = scalarType, Size = 16 });
            }

            GenericTableScenario scenario = new GenericTableScenario { GenericTableProperties = properties };
            scenario.Setup();
            scenario.InsertOrUpdateRows(scenario.CreateRows(6));
            scenario.LoadData();

            DataTable rows = scenario.GenericTable.Data.ToDataSet().Tables[0];
            Assert.AreEqual(6, rows.Rows.Count);
            // Every cell of every type must hold a value, so CreateRows is expected to fill every
            // native type and leave none as DBNull.
            Assert.IsTrue(rows.Rows.Cast<DataRow>().All(r => properties.All(p => r[p.Name] != DBNull.Value)));
            Assert.AreEqual(typeof(TimeSpan), rows.Columns["C10"].DataType);
            Assert.AreEqual(16, ((byte[])rows.Rows[0]["C9"]).Length);
            string[] strings = Column(rows.DataSet, "C0").Concat(Column(rows.DataSet, "C1")).ToArray();
            // Six rows times two string columns gives 12 values. All 12 must differ, so generated
            // strings repeat neither across rows nor across columns.
            Assert.AreEqual(12, strings.Distinct().Count());
            Assert.IsTrue(strings.All(s => s.Length <= 16));
        }

        [TestMethod]
        public void RowsAreRefusedUntilTheSchemaIsGenerated()
        {
            // With IsToGenerateSchema false, Setup creates the table without its schema.
            // FilterGenericTable then returns null, and inserting fails with a FaultException that
            // mentions "schema".
            GenericTableScenario scenario = new GenericTableScenario { IsToGenerateSchema = false };
            scenario.Setup();

            Assert.IsNull(scenario.FilterGenericTable());
            FaultException fault = Assert.ThrowsException<FaultException>(() => scenario.InsertOrUpdateRows(scenario.CreateRows(2)));
            StringAssert.Contains(fault.Message, "schema");

            scenario.GenerateSchema();
            scenario.InsertOrUpdateRows(scenario.CreateRows(2));
            Assert.AreEqual(2, scenario.FilterGenericTable().Tables[0].Rows.Count);
        }

        [TestMethod]
        public void InsertOrUpdateRowsReplacesTheRowOfTheSameKey()
        {
            GenericTableScenario scenario = SetupWithRows(3);
            DataSet rows = scenario.FilterGenericTable();
            // Column 0 holds the stored row identifier, which must survive the update.
            object id = rows.Tables[0].Rows[1][0];

            rows.Tables[0].Rows[1]["K4"] = "changed";
            // The whole filtered set goes back with one changed cell. The count stays 3 and the id
            // is unchanged, so a row with a matching key is updated in place rather than appended.
            scenario.InsertOrUpdateRows(rows.FromDataSet());

            DataTable stored = scenario.FilterGenericTable().Tables[0];
            Assert.AreEqual(3, stored.Rows.Count);
            Assert.AreEqual("changed", stored.Rows[1]["K4"]);
            Assert.AreEqual(id, stored.Rows[1][0]);
        }

        [TestMethod]
        public void FilterGenericTableWithParamsWithACollectionAndWithNone()
        {
            GenericTableScenario scenario = new GenericTableScenario();
            scenario.Setup();
            DataSet rows = scenario.CreateRows(4).ToDataSet();
            // Only the last row gets a null K4, so the IsNull filter at 117 must return exactly
            // that row.
            rows.Tables[0].Rows[3]["K4"] = DBNull.Value;
            scenario.InsertOrUpdateRows(rows.FromDataSet());
            string k1 = (string)rows.Tables[0].Rows[0]["K1"];

            // The params overload and the FilterCollection overload are both checked. Each narrows
            // the result to one row, matched by its K1 value.
            DataSet byParams = scenario.FilterGenericTable(new Filter { Name = "K1", Operator = FieldOperator.Equals, Value = k1 });
            DataSet byCollection = scenario.FilterGenericTable(new FilterCollection { new Filter { Name = "K4", Operator = FieldOperator.IsNull } });

            CollectionAssert.AreEqual(new[] { k1 }, Column(byParams, "K1"));
            CollectionAssert.AreEqual(new[] { rows.Tables[0].Rows[3]["K1"] }, Column(byCollection, "K1"));
            Assert.AreEqual(4, scenario.FilterGenericTable().Tables[0].Rows.Count);
            // The cast picks the params overload with a null array. Null is expected to mean no
            // filter, so all four rows come back.
            Assert.AreEqual(4, scenario.FilterGenericTable((Filter[])null).Tables[0].Rows.Count);
        }

        [TestMethod]
        public void LoadDataSortsOnlyWhenSortingIsGiven()
        {
            GenericTableScenario scenario = SetupWithRows(5);
            // The unfiltered result is taken as the insertion order.
            string[] inserted = Column(scenario.FilterGenericTable(), "K1");

            // LoadData without sorting must keep the same order that FilterGenericTable returns.
            scenario.LoadData();
            CollectionAssert.AreEqual(inserted, Column(scenario.GenericTable.Data.ToDataSet(), "K1"));

            scenario.LoadData(new SortingObjectCollection { new SortingObject { Name = "K1", Direction = SortDirection.Descending } });
            // The expected order uses the current culture, ignores case and runs descending,
            // matching the sort requested on K1.
            string[] expected = inserted.OrderByDescending(k => k, StringComparer.Create(CultureInfo.CurrentCulture, true)).ToArray();
            CollectionAssert.AreEqual(expected, Column(scenario.GenericTable.Data.ToDataSet(), "K1"));
        }

        [TestMethod]
        public void RemoveRowsRemovesTheRowsOfTheKeysGiven()
        {
            GenericTableScenario scenario = SetupWithRows(3);
            DataSet rows = scenario.FilterGenericTable();
            string kept = (string)rows.Tables[0].Rows[2]["K1"];
            // After row 2 is dropped, only rows 0 and 1 are passed to RemoveRows, so row 2 is the
            // only one expected to remain.
            rows.Tables[0].Rows.RemoveAt(2);

            scenario.RemoveRows(rows.FromDataSet());

            CollectionAssert.AreEqual(new[] { kept }, Column(scenario.FilterGenericTable(), "K1"));
        }

        [TestMethod]
        public void UpdateAddsAndChangesPropertiesAndTheSchemaFollows()
        {
            GenericTableScenario scenario = SetupWithRows(2);
            ScalarType varChar = Utilities.GetScalarTypeByName("VarChar");

            // Only K4 and K5 are passed. The count of 5 asserted at 166 shows that K1 to K3 are
            // kept, K4 is changed in place and K5 is added.
            scenario.Update(new GenericTablePropertiesCollection
            {
                new GenericTableProperty { Name = "K4", Description = "changed", Position = 4, ScalarType = varChar, Size = 30 },
                new GenericTableProperty { Name = "K5", Position = 5, ScalarType = varChar, Size = 30 }
            });
            // The schema is regenerated after Update so that the new K5 column appears in the
            // filtered rows. The two existing rows must survive this step.
            scenario.GenerateSchema();

            Assert.AreEqual("changed", scenario.GenericTable.GenericTableProperties.Single(p => p.Name == "K4").Description);
            Assert.AreEqual(5, scenario.GenericTable.GenericTableProperties.Count);
            DataTable rows = scenario.FilterGenericTable().Tables[0];
            Assert.AreEqual(2, rows.Rows.Count);
            Assert.IsTrue(rows.Columns.Contains("K5"));
        }

        [TestMethod]
        public void RefreshTerminateAndTearDownTwice()
        {
            GenericTableScenario scenario = new GenericTableScenario();
            // Refresh and TearDown before Setup must not throw, and GenericTable stays null.
            scenario.Refresh();
            scenario.TearDown();
            Assert.IsNull(scenario.GenericTable);

            scenario.Setup();
            string description = scenario.GenericTable.Description;
            scenario.GenericTable.Description = "local";
            // Refresh reloads the table from the service, which discards the local Description
            // change.
            scenario.Refresh();
            Assert.AreEqual(description, scenario.GenericTable.Description);

            scenario.Terminate();
            Assert.AreEqual(UniversalState.Terminated, scenario.GenericTable.UniversalState);
            // TearDown on a terminated table must not throw, even when called twice, and it leaves
            // the state as Terminated.
            scenario.TearDown();
            scenario.TearDown();
            Assert.AreEqual(UniversalState.Terminated, scenario.GenericTable.UniversalState);
        }
    }
}
