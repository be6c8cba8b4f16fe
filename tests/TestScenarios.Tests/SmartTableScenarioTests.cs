/*
 * Tests the smart table scenario, which creates a smart table and reads and writes its rows as
 * data sets. The default scenario has properties K1 to K4, three of them keys, a precedence key on
 * K1 and a generated schema. A scenario without a schema refuses rows and filters to null until
 * GenerateSchema is called. CreateRow yields ten rows to insert, CreateRows yields rows with audit
 * columns that update existing keys, and FilterSmartTable returns rows for no filter, one filter
 * or several.
 */
using System.Data;
using System.Linq;
using System.ServiceModel;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using TestScenarios.SmartTables;
using Torvonix.Foundation.BusinessObjects;
using Torvonix.Foundation.BusinessObjects.QueryObject;
using Torvonix.Foundation.BusinessObjects.SmartTables;
using Torvonix.Foundation.Common;
using Torvonix.Foundation.Common.Base;

namespace TestScenarios.Tests
{
    [TestClass]
    public class SmartTableScenarioTests
    {
        /// <summary>
        /// Sets up the default table and inserts the ten rows that CreateRow(-1, -1) yields.
        /// </summary>
        private static SmartTableScenario SetupWithRows()
        {
            SmartTableScenario scenario = new SmartTableScenario();
            scenario.Setup();
            scenario.InsertOrUpdateRows(SmartTableScenario.CreateRow(-1, -1));
            return scenario;
        }

        /// <summary>
        /// Returns the K1 column of the first table as strings, in row order.
        /// </summary>
        private static string[] K1(DataSet dataSet)
        {
            return dataSet.Tables[0].Rows.Cast<DataRow>().Select(r => (string)r["K1"]).ToArray();
        }

        [TestMethod]
        public void DefaultConstructorAndSetupGiveFourPropertiesAndAPrecedenceKey()
        {
            SmartTableScenario scenario = new SmartTableScenario();
            Assert.IsTrue(scenario.IsToGenerateSchema);
            scenario.Setup();

            SmartTable table = scenario.SmartTable;
            Assert.AreEqual(UniversalState.Active, table.UniversalState);
            // None of the three table options is set by default.
            Assert.IsFalse(table.IsRepeatedValuesAllowed || table.HasChangeControl || table.IsHistoryEnabled);
            CollectionAssert.AreEqual(new[] { "K1", "K2", "K3", "K4" }, table.SmartTableProperties.Select(p => p.Name).ToArray());
            Assert.AreEqual(3, table.SmartTableProperties.Count(p => p.IsKey));
            Assert.AreEqual("K1", table.SmartTablePrecedenceKeys.Single().Rule);
            // A new table with a schema filters to an empty table rather than to null.
            Assert.AreEqual(0, scenario.FilterSmartTable().Tables[0].Rows.Count);
        }

        [TestMethod]
        public void ConstructorWithGivenPropertiesAndKeys()
        {
            ScalarType varChar = Utilities.GetScalarTypeByName("VarChar");
            SmartTablePropertiesCollection properties = new SmartTablePropertiesCollection
            {
                new SmartTableProperty { Name = "Code", IsKey = true, Position = 1, ScalarType = varChar, Size = 10 },
                new SmartTableProperty { Name = "Value", Position = 2, ScalarType = varChar, Size = 10 }
            };
            PrecedenceKeysCollection keys = new PrecedenceKeysCollection { new PrecedenceKey { Order = 1, Rule = "Code" } };

            // With every flag true, all three table options are set, and the given properties and
            // keys replace the defaults.
            SmartTableScenario scenario = new SmartTableScenario(true, true, true, true, properties, keys);
            scenario.Setup();

            SmartTable table = scenario.SmartTable;
            Assert.IsTrue(table.IsRepeatedValuesAllowed && table.HasChangeControl && table.IsHistoryEnabled);
            CollectionAssert.AreEqual(new[] { "Code", "Value" }, table.SmartTableProperties.Select(p => p.Name).ToArray());
            Assert.AreEqual("Code", table.SmartTablePrecedenceKeys.Single().Rule);
        }

        [TestMethod]
        public void RowsAreRefusedUntilGenerateSchema()
        {
            // With every flag false no schema is generated, so rows cannot be stored or read yet.
            SmartTableScenario scenario = new SmartTableScenario(false, false, false, false);
            scenario.Setup();

            Assert.IsNull(scenario.FilterSmartTable());
            Assert.ThrowsException<FaultException>(() => scenario.InsertOrUpdateRows(SmartTableScenario.CreateRow(-1, -1)));

            scenario.GenerateSchema();
            scenario.InsertOrUpdateRows(SmartTableScenario.CreateRow(-1, -1));
            Assert.AreEqual(10, scenario.FilterSmartTable().Tables[0].Rows.Count);
        }

        [TestMethod]
        public void CreateRowInsertsAndCreateRowsWithAuditColumnsUpdatesTheSameKeys()
        {
            SmartTableScenario scenario = SetupWithRows();
            DataTable inserted = scenario.FilterSmartTable().Tables[0];
            Assert.AreEqual(10, inserted.Rows.Count);
            Assert.IsFalse(string.IsNullOrEmpty(inserted.Rows[0]["CreatedBy"] as string));
            // The stored LastServiceHistoryId is fed into CreateRows, which copies it into the row
            // along with the current user as ModifiedBy.
            long lastServiceHistoryId = (long)inserted.Rows[0]["LastServiceHistoryId"];

            NgpDataSet rows = SmartTableScenario.CreateRows(null, lastServiceHistoryId, 1);
            DataRow row = rows.ToDataSet().Tables[0].Rows[0];
            Assert.AreEqual(Utilities.DomainUserName, row["ModifiedBy"]);
            Assert.AreEqual(lastServiceHistoryId, row["LastServiceHistoryId"]);
            scenario.InsertOrUpdateRows(rows);

            DataTable updated = scenario.FilterSmartTable().Tables[0];
            Assert.AreEqual(10, updated.Rows.Count);
            Assert.AreEqual(inserted.Rows[0][0], updated.Rows[0][0]);
            // The count and the first value are unchanged while the history id grew, so the rows
            // were updated rather than added.
            Assert.IsTrue((long)updated.Rows[0]["LastServiceHistoryId"] > lastServiceHistoryId);
        }

        [TestMethod]
        public void FilterSmartTableInItsForms()
        {
            SmartTableScenario scenario = SetupWithRows();

            CollectionAssert.AreEqual(new[] { "A3" }, K1(scenario.FilterSmartTable(new Filter { Name = "K1", Operator = FieldOperator.Equals, Value = "A3" })));
            FilterCollection filters = new FilterCollection
            {
                new Filter { Name = "K2", Operator = FieldOperator.Equals, Value = "B" },
                new Filter { Name = "K1", Operator = FieldOperator.Equals, Value = "A1" }
            };
            // The filters on K2 = B and K1 = A1 together give only the A1 row.
            CollectionAssert.AreEqual(new[] { "A1" }, K1(scenario.FilterSmartTable(filters)));
            Assert.AreEqual(10, scenario.FilterSmartTable().Tables[0].Rows.Count);
            // A null filter array returns all ten rows, just as no filter does.
            Assert.AreEqual(10, scenario.FilterSmartTable((Filter[])null).Tables[0].Rows.Count);
        }

        [TestMethod]
        public void RemoveRowsRemovesTheRowsOfTheKeysGiven()
        {
            SmartTableScenario scenario = SetupWithRows();
            DataSet rows = SmartTableScenario.CreateRow(-1, -1).ToDataSet();
            // Removing every generated row except the first leaves only the row whose K1 is A0.
            rows.Tables[0].Rows.RemoveAt(0);

            scenario.RemoveRows(rows.FromDataSet());

            CollectionAssert.AreEqual(new[] { "A0" }, K1(scenario.FilterSmartTable()));
        }

        [TestMethod]
        public void UpdateRefreshAndTearDownTwice()
        {
            SmartTableScenario scenario = new SmartTableScenario();
            // Before Setup, Refresh and TearDown do nothing and leave SmartTable null.
            scenario.Refresh();
            scenario.TearDown();
            Assert.IsNull(scenario.SmartTable);

            scenario.Setup();
            // Update adds the given K5 property to the four existing ones.
            scenario.Update(new SmartTablePropertiesCollection { new SmartTableProperty { Name = "K5", Position = 5, ScalarType = Utilities.GetScalarTypeByName("VarChar"), Size = 30 } });
            Assert.AreEqual(5, scenario.SmartTable.SmartTableProperties.Count);

            string description = scenario.SmartTable.Description;
            scenario.SmartTable.Description = "local";
            scenario.Refresh();
            Assert.AreEqual(description, scenario.SmartTable.Description);

            // TearDown terminates rather than deletes, and a second call keeps the table
            // terminated without throwing.
            scenario.TearDown();
            Assert.AreEqual(UniversalState.Terminated, scenario.SmartTable.UniversalState);
            scenario.TearDown();
            Assert.AreEqual(UniversalState.Terminated, scenario.SmartTable.UniversalState);
        }
    }
}
