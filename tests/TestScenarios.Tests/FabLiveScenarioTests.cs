/*
 * Drives the FabLive test scenario through its service calls and checks the results with the
 * generic get helpers. Setup must run before Export or TearDown. Export yields XML that a second
 * scenario's Import replays. That import creates a fresh entity once the first is gone, or, with
 * the override flag, overwrites the one that still exists.
 */
using System.ServiceModel;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using TestScenarios.FabLive;
using TestScenarios.GenericServicesScenario;
using Torvonix.Foundation.Common.Base;
using FabLiveEntity = Torvonix.Foundation.BusinessObjects.FabLive;

namespace TestScenarios.Tests
{
    [TestClass]
    public class FabLiveScenarioTests
    {
        [TestMethod]
        public void SetupCreatesTheFabLiveAndTearDownRemovesIt()
        {
            FabLiveScenario scenario = new FabLiveScenario();
            scenario.Setup();

            // A positive Id shows the service stored the entity; the new entity starts Active with
            // its upper-left corner at X 0.
            Assert.IsTrue(scenario.FabLive.Id > 0);
            Assert.AreEqual(UniversalState.Active, scenario.FabLive.UniversalState);
            Assert.AreEqual(0m, scenario.FabLive.UpperLeftLocation.XCoordinate);

            scenario.TearDown();

            // After TearDown the entity no longer exists, so a lookup by the old Id faults instead
            // of returning an object.
            Assert.ThrowsException<FaultException>(() => GenericGetsScenario.GetObjectById<FabLiveEntity>(scenario.FabLive.Id));
        }

        [TestMethod]
        public void ExportedFabLiveIsImportedAgainAfterTearDown()
        {
            FabLiveScenario scenario = new FabLiveScenario();
            scenario.Setup();
            string xml = scenario.Export();
            scenario.TearDown();

            FabLiveScenario imported = new FabLiveScenario();
            imported.Import(xml);

            Assert.AreEqual(scenario.FabLive.Name, imported.FabLive.Name);
            Assert.AreEqual(scenario.FabLive.Description, imported.FabLive.Description);
            // Import recreates the entity from its exported values, so it gets a new Id while name
            // and description match.
            Assert.AreNotEqual(scenario.FabLive.Id, imported.FabLive.Id);
            Assert.AreEqual(UniversalState.Active, GenericGetsScenario.GetObjectById<FabLiveEntity>(imported.FabLive.Id).UniversalState);
            imported.TearDown();
        }

        [TestMethod]
        public void ImportOverAnExistingFabLiveIsRefusedUnlessItOverrides()
        {
            FabLiveScenario scenario = new FabLiveScenario();
            scenario.Setup();
            string xml = scenario.Export();
            string description = scenario.FabLive.Description;
            // The stored description now differs from the exported XML, which makes the effect of
            // the override visible below.
            scenario.FabLive.Description = "changed after the export";
            GenericGetsScenario.UpdateObject(scenario.FabLive);

            FabLiveScenario imported = new FabLiveScenario();
            // The exported entity still exists, so a plain import is refused with a fault.
            Assert.ThrowsException<FaultException>(() => imported.Import(xml));
            // With override the import reuses the existing Id and writes the exported description
            // back over the changed one.
            imported.Import(xml, true);

            Assert.AreEqual(scenario.FabLive.Id, imported.FabLive.Id);
            Assert.AreEqual(description, GenericGetsScenario.GetObjectById<FabLiveEntity>(scenario.FabLive.Id).Description);
            scenario.TearDown();
        }
    }
}
