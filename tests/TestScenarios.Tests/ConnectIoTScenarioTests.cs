/*
 * Tests ConnectIoTScenario, which builds automation protocols, driver definitions, controllers and
 * their instances from published driver packages. NewScenario sets up a site as the entity
 * instance, an entity type and two ChangeSetBOScenario objects, then runs Setup. The IsToCreate
 * flags then decide what SetupIoTFullScenario builds. TearDown terminates what it built and turns
 * ConnectIoTEnabled off again, but an entity type that was already enabled before Setup stays
 * enabled. The expected versions assume a package feed that publishes the versions named in the
 * asserts.
 */
using System.Linq;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using TestScenarios.ChangeSetScenario;
using TestScenarios.GenericServicesScenario;
using TestScenarios.Others;
using TestScenarios.Site;
using Torvonix.Foundation.BusinessObjects;
using Torvonix.Foundation.BusinessOrchestration.EntityTypeManagement.InputObjects;
using Torvonix.Foundation.Common.Base;

namespace TestScenarios.Tests
{
    [TestClass]
    public class ConnectIoTScenarioTests
    {
        /// <summary>
        /// Each call creates and sets up a separate change set. NewScenario uses one for driver
        /// definitions and one for controllers.
        /// </summary>
        private static ChangeSetBOScenario NewChangeSet()
        {
            ChangeSetBOScenario changeSet = new ChangeSetBOScenario();
            changeSet.Setup();
            return changeSet;
        }

        /// <summary>
        /// A prepared entity type can be passed in; otherwise a new one is created.
        /// </summary>
        private static ConnectIoTScenario NewScenario(EntityType entityType = null)
        {
            SiteBOScenario site = new SiteBOScenario();
            site.Setup();
            // The site's entity becomes EntityInstance, and the last test expects that site to be
            // Terminated after TearDown.
            ConnectIoTScenario scenario = new ConnectIoTScenario
            {
                DefaultPackage = "driver-opcua",
                EntityType = entityType ?? EntityTypeScenario.CreateEntityType(),
                EntityInstance = site.Entity,
                AutomationDriverDefinitionChangeSetScenario = NewChangeSet(),
                AutomationControllerChangeSetScenario = NewChangeSet()
            };
            scenario.Setup();
            return scenario;
        }

        /// <summary>
        /// Reads the entity type by name, so the flag reflects the stored value and not the local
        /// object.
        /// </summary>
        private static bool ConnectIoTEnabled(EntityType entityType)
        {
            return EntityTypeScenario.GetEntityTypeByName(entityType.Name).ConnectIoTEnabled;
        }

        [TestMethod]
        public void GetValidVersionForPackageGivesTheLastPublishedVersionOrNull()
        {
            // Returns the last published version of a known package, and null for an unknown one.
            Assert.AreEqual("1.0.0-9", ConnectIoTScenario.GetValidVersionForPackage("driver-opcua"));
            Assert.IsNull(ConnectIoTScenario.GetValidVersionForPackage("driver-unknown"));
        }

        [TestMethod]
        public void TheStaticGetAutomationProtocolDataTakesTheLastVersionUnlessOneIsGiven()
        {
            // Without a version, the static call takes the last one; with a version, it takes that
            // one. An unknown package fails an assertion inside the helper and does not fault.
            Assert.AreEqual("2.1.0", ConnectIoTScenario.GetAutomationProtocolData("driver-serial").PackageVersion);
            Assert.AreEqual("2.0.0", ConnectIoTScenario.GetAutomationProtocolData("driver-serial", "2.0.0").PackageVersion);
            Assert.ThrowsException<AssertFailedException>(() => ConnectIoTScenario.GetAutomationProtocolData("driver-unknown"));
        }

        [TestMethod]
        public void GetAutomationProtocolDataKeepsAPublishedDefaultVersionElseTakesTheLast()
        {
            ConnectIoTScenario scenario = new ConnectIoTScenario { DefaultPackage = "driver-opcua" };
            // Setup runs first so the protocol can be put into scenario.ChangeSet.
            scenario.Setup();

            AutomationProtocol protocol = scenario.GetAutomationProtocolData();
            // The scenario's default version is published, so it is kept: "1.0.0-8" and not the
            // last version "1.0.0-9".
            Assert.AreEqual("1.0.0-8", protocol.PackageVersion);
            Assert.AreEqual("General", protocol.Type);
            Assert.AreEqual(scenario.ChangeSet.Id, protocol.ChangeSet.Id);
            StringAssert.StartsWith(protocol.Name, "Z_AutomationProtocol_");

            // "0.9.0" is not published, so the helper falls back to the last version, "1.0.0-9".
            scenario.DefaultPackageVersion = "0.9.0";
            Assert.AreEqual("1.0.0-9", scenario.GetAutomationProtocolData().PackageVersion);
            // The protocol type "General" has to exist as a value in the AutomationProtocolType
            // lookup table.
            Assert.IsTrue(GenericGetsScenario.GetObjectByName<LookupTable>("AutomationProtocolType").Values.Any(v => v.Value == "General"));
        }

        [TestMethod]
        public void GetAutomationProtocolDataFailsOnThePackageNotPublished()
        {
            // A new scenario with nothing set fails the helper's assertion, because its package is
            // not published.
            Assert.ThrowsException<AssertFailedException>(() => new ConnectIoTScenario().GetAutomationProtocolData());
        }

        [TestMethod]
        public void SetupIoTFullScenarioCreatesAnEffectiveProtocolInAnApprovedChangeSet()
        {
            ConnectIoTScenario scenario = new ConnectIoTScenario { DefaultPackage = "driver-serial" };
            // No change set scenarios and no create flags are given. The protocol is still made
            // Effective in its own approved change set, and no driver definition is created.
            scenario.SetupIoTFullScenario();

            Assert.AreEqual(UniversalState.Effective, scenario.AutomationProtocol.UniversalState);
            Assert.AreEqual("2.1.0", scenario.AutomationProtocol.PackageVersion);
            Assert.AreEqual(ChangeSetSystemState.Approved, scenario.AutomationProtocolChangeSetScenario.ChangeSet.SystemState);
            Assert.IsNull(scenario.AutomationDriverDefinition);

            scenario.TearDown();
            Assert.AreEqual(UniversalState.Terminated, GenericGetsScenario.GetObjectById<AutomationProtocol>(scenario.AutomationProtocol.Id).UniversalState);
        }

        [TestMethod]
        public void SetupIoTFullScenarioWithADriverDefinitionEnablesTheEntityTypeUntilTearDown()
        {
            ConnectIoTScenario scenario = NewScenario();
            // Creating a driver definition enables ConnectIoT on the entity type until TearDown
            // turns it off again.
            scenario.IsToCreateAutomationDriverDefinition = true;
            scenario.SetupIoTFullScenario();

            Assert.IsTrue(ConnectIoTEnabled(scenario.EntityType));
            Assert.AreEqual(UniversalState.Effective, scenario.AutomationDriverDefinition.UniversalState);
            Assert.AreEqual(scenario.AutomationProtocol.Id, scenario.AutomationDriverDefinition.AutomationProtocol.Id);
            Assert.IsNull(scenario.AutomationController);

            scenario.TearDown();
            Assert.IsFalse(ConnectIoTEnabled(scenario.EntityType));
            Assert.AreEqual(UniversalState.Terminated, GenericGetsScenario.GetObjectById<AutomationDriverDefinition>(scenario.AutomationDriverDefinition.Id).UniversalState);
        }

        [TestMethod]
        public void SetupIoTFullScenarioWithAControllerLoadsItsDriverDefinitions()
        {
            ConnectIoTScenario scenario = NewScenario();
            scenario.IsToCreateAutomationDriverDefinition = true;
            // The controller links the single driver definition, has one workflow and gets no
            // instance unless that flag is also set.
            scenario.IsToCreateAutomationController = true;
            scenario.SetupIoTFullScenario();

            Assert.AreEqual(UniversalState.Effective, scenario.AutomationController.UniversalState);
            Assert.AreEqual(scenario.AutomationDriverDefinition.Id, scenario.AutomationController.ControllerDriverDefinitions.Single().AutomationDriverDefinition.Id);
            Assert.AreEqual(1, scenario.AutomationController.Workflows.Count);
            Assert.IsNull(scenario.AutomationControllerInstance);

            scenario.TearDown();
            Assert.AreEqual(UniversalState.Terminated, GenericGetsScenario.GetObjectById<AutomationController>(scenario.AutomationController.Id).UniversalState);
        }

        [TestMethod]
        public void SetupIoTFullScenarioWithAnInstanceLeavesAnEnabledEntityTypeEnabled()
        {
            EntityType entityType = EntityTypeScenario.CreateEntityType();
            // The type is enabled and stored before the scenario starts, so TearDown has to leave
            // it enabled.
            entityType.ConnectIoTEnabled = true;
            entityType = new FullUpdateEntityTypeInput { EntityType = entityType }.FullUpdateEntityTypeSync().EntityType;
            ConnectIoTScenario scenario = NewScenario(entityType);
            scenario.IsToCreateAutomationDriverDefinition = true;
            scenario.IsToCreateAutomationController = true;
            scenario.IsToCreateAutomationControllerInstance = true;
            scenario.SetupIoTFullScenario();

            Assert.AreEqual(scenario.AutomationController.Id, scenario.AutomationControllerInstance.AutomationController.Id);
            // The controller instance runs under a manager with the scenario's LogicalAddress. The
            // driver instance binds the site through ObjectId.
            Assert.AreEqual(scenario.LogicalAddress, scenario.AutomationControllerInstance.AutomationManager.LogicalAddress);
            Assert.AreEqual(scenario.AutomationControllerInstance.Id, scenario.AutomationDriverInstance.AutomationControllerInstance.Id);
            Assert.AreEqual(scenario.EntityInstance.Id, scenario.AutomationDriverInstance.ObjectId);

            scenario.TearDown();
            Assert.IsTrue(ConnectIoTEnabled(entityType));
            Assert.AreEqual(UniversalState.Terminated, GenericGetsScenario.GetObjectById<AutomationControllerInstance>(scenario.AutomationControllerInstance.Id).UniversalState);
            Assert.AreEqual(UniversalState.Terminated, GenericGetsScenario.GetObjectById<Torvonix.Foundation.BusinessObjects.Site>(scenario.EntityInstance.Id).UniversalState);
        }
    }
}
