/*
 * Tests for the static LookupTableScenario helpers cover creating tables and values, finding
 * tables by name or id, adding values while skipping ones already present, refusing locked tables,
 * and terminating. The default CreateLookupTable uses one shared name, so the first table must be
 * terminated before another default-named table can be created. Tests that need a table of their
 * own create one with a unique name through NewTable.
 */
using System;
using System.Linq;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using TestScenarios.GenericServicesScenario;
using TestScenarios.Others;
using Torvonix.Foundation.BusinessObjects;
using Torvonix.Foundation.Common.Base;

namespace TestScenarios.Tests
{
    [TestClass]
    public class LookupTableScenarioTests
    {
        [TestMethod]
        public void TheSharedNameTakesATableWithValuesOnceTheFirstIsTerminated()
        {
            // A new table starts unlocked. It is terminated here because
            // CreateLookupTableWithValues reuses the same name (asserted at 605).
            LookupTable first = LookupTableScenario.CreateLookupTable();
            Assert.AreEqual(LookupTableLock.UnLocked, first.LockType);
            Assert.AreEqual(UniversalState.Terminated, LookupTableScenario.TerminateLookupTable(first).UniversalState);

            LookupTable withValues = LookupTableScenario.CreateLookupTableWithValues(3);

            Assert.AreEqual(first.Name, withValues.Name);
            Assert.AreEqual(3, withValues.Values.Count);
            // Each value is stored (Id > 0) and has no parent.
            Assert.IsTrue(withValues.Values.All(v => v.Id > 0 && v.ParentValueId == null));
            LookupTableScenario.TerminateLookupTable(withValues);
        }

        [TestMethod]
        public void ValueBuildersTakeZeroAsNoParent()
        {
            // Without a parent id, the value's parent stays null, and a given parent id such as 9
            // is kept as is. Every child built for parent 4 carries that parent.
            Assert.IsNull(LookupTableScenario.CreateLookupTableValue().ParentValueId);
            Assert.AreEqual(9, LookupTableScenario.CreateLookupTableValueWithParent(9).ParentValueId);
            Assert.AreEqual(2, LookupTableScenario.CreateLookupTableValues(2).Count);
            Assert.IsTrue(LookupTableScenario.CreateLookupTableChildValuesForParent(2, 4).All(v => v.ParentValueId == 4));
        }

        [TestMethod]
        public void TablesAreFoundByNameAndByIdWithTheirValues()
        {
            // AddLookupTableValues returns the updated table, which the name and id lookups at 625
            // to 628 must see together with its two values.
            LookupTable table = LookupTableScenario.AddLookupTableValues(NewTable().Name, 2);

            Assert.AreEqual(2, LookupTableScenario.GetLookupTableByName(table.Name).Values.Count);
            Assert.AreEqual(table.Name, LookupTableScenario.GetLookupTableById(table.Id).Name);
            Assert.AreEqual(2, LookupTableScenario.GenericGetLookupTableById(table.Id).Values.Count);
            Assert.AreEqual(table.Id, LookupTableScenario.GenericGetLookupTableByName(table.Name).Id);
        }

        [TestMethod]
        public void ValuesAlreadyThereInAnyCaseAreNotAddedAgain()
        {
            LookupTable table = NewTable();
            LookupTableScenario.AddLookupTableValues(table.Name, LookupTableScenario.AvailableLookupTableValues.StepType);
            // "PRODUCTION" matches the existing "Production" when case is ignored, so only "Other"
            // is added. It goes after the existing values, and its description is the value
            // followed by " Description".
            LookupTable again = LookupTableScenario.AddLookupTableValues(table.Name, new[] { "PRODUCTION", "Other" });

            CollectionAssert.AreEqual(new[] { "Inspection", "Production", "Qualification", "Engeneering", "Other" }, again.Values.Select(v => v.Value).ToArray());
            Assert.AreEqual("Other Description", again.Values.Last().Description);
            // An enum value outside the defined presets adds nothing and returns null.
            Assert.IsNull(LookupTableScenario.AddLookupTableValues(table.Name, (LookupTableScenario.AvailableLookupTableValues)99));

            // This overload takes the table object and ready-built values: 5 existing plus 1 new
            // gives 6.
            LookupTable added = LookupTableScenario.AddLookupTableValues(again, LookupTableScenario.CreateLookupTableValues(1));
            Assert.AreEqual(6, added.Values.Count);
        }

        [TestMethod]
        public void ALockedTableIsRefused()
        {
            LookupTable table = NewTable();
            // The lock type is set to 1 and saved. Adding values then throws an exception that
            // names the table, and no value is stored.
            table.LockType = (LookupTableLock)1;
            GenericGetsScenario.UpdateObject(table);

            Exception refused = Assert.ThrowsException<Exception>(() => LookupTableScenario.AddLookupTableValues(table.Name, new[] { "Value" }));

            StringAssert.Contains(refused.Message, table.Name);
            Assert.AreEqual(0, LookupTableScenario.GetLookupTableByName(table.Name).Values.Count);
        }

        /// <summary>
        /// The unique name keeps each test's table separate from the shared default-named table.
        /// </summary>
        private static LookupTable NewTable()
        {
            return LookupTableScenario.CreateLookupTable("Lookup" + Utilities.GetUniqueKey());
        }
    }
}
