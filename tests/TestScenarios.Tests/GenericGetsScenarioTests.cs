/*
 * Checks versioned lookups of checklists. Two creates under one name give versions 1 and 2. A
 * lookup by id or name with a version returns that version, or an object whose Id is 0 when there
 * is none. A plain lookup by name returns the version made effective.
 */
using Microsoft.VisualStudio.TestTools.UnitTesting;
using TestScenarios.GenericServicesScenario;
using Torvonix.Foundation.BusinessObjects;

namespace TestScenarios.Tests
{
    [TestClass]
    public class GenericGetsScenarioTests
    {
        private static Checklist[] TwoVersions()
        {
            // Both creates use the same name, so the second becomes version 2 alongside the first.
            string name = "CL_" + Utilities.GetUniqueKey();
            return new[] { GenericGetsScenario.CreateObject(new Checklist { Name = name }), GenericGetsScenario.CreateObject(new Checklist { Name = name }) };
        }

        [TestMethod]
        public void GetObjectByIdAndVersionFindsOnlyThatVersion()
        {
            Checklist[] versions = TwoVersions();

            // Each version has its own Id; the first Id asked for version 2 finds nothing and
            // gives an object with Id 0 rather than a fault.
            Assert.AreEqual(versions[0].Id, GenericGetsScenario.GetObjectByIdAndVersion<Checklist>(versions[0].Id, 1).Id);
            Assert.AreEqual(versions[1].Id, GenericGetsScenario.GetObjectByIdAndVersion<Checklist>(versions[1].Id, 2, 1).Id);
            Assert.AreEqual(0, GenericGetsScenario.GetObjectByIdAndVersion<Checklist>(versions[0].Id, 2).Id);
            Assert.AreEqual(0, GenericGetsScenario.GetObjectByIdAndVersion<Checklist>(versions[0].Id, 2, 1).Id);
        }

        [TestMethod]
        public void GetObjectByNameAndVersionFindsThatVersionWhereTheNameGivesTheEffectiveOne()
        {
            Checklist[] versions = TwoVersions();
            // Version 1 is made effective, so a plain lookup by name returns it even though
            // version 2 exists.
            GenericGetsScenario.SetObjectVersionEffective(versions[0]);

            Assert.AreEqual(versions[0].Id, GenericGetsScenario.GetObjectByName<Checklist>(versions[0].Name).Id);
            Assert.AreEqual(versions[1].Id, GenericGetsScenario.GetObjectByNameAndVersion<Checklist>(versions[0].Name, 2).Id);
            Assert.AreEqual(versions[1].Id, GenericGetsScenario.GetObjectByNameAndVersion<Checklist>(versions[0].Name, 2L, 1).Id);
            Assert.AreEqual(versions[0].Id, GenericGetsScenario.GetObjectByNameAndVersion<Checklist>(versions[0].Name, 1L, 0).Id);
            // There is no version 3, so the result has Id 0.
            Assert.AreEqual(0, GenericGetsScenario.GetObjectByNameAndVersion<Checklist>(versions[0].Name, 3L, 0).Id);
        }
    }
}
