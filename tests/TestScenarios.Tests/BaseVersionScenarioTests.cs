/*
 * Tests BaseVersionScenario through a small checklist subclass. Each test sets the scenario's
 * flags (Activate, ChangeSet, MakeEffective, IsNewDefinition, ApprovalRole) before Setup, because
 * Setup acts on them. It then checks the version number, the universal state and the change set's
 * system state, and ends with TearDown. Change sets are read back by Id, so the asserts see what
 * the server holds now.
 */
using System.Linq;
using System.ServiceModel;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using TestScenarios.ChangeSetScenario;
using TestScenarios.GenericServicesScenario;
using TestScenarios.Others;
using Torvonix.Foundation.BusinessObjects;
using Torvonix.Foundation.Common.Base;

namespace TestScenarios.Tests
{
    [TestClass]
    public class BaseVersionScenarioTests
    {
        /// <summary>
        /// Only supplies the default object. The unique key keeps each test's checklist name apart
        /// from those of other tests and earlier runs.
        /// </summary>
        private class ChecklistVersionScenario : BaseVersionScenario<Checklist>
        {
            public override Checklist GetDefaultObject()
            {
                return new Checklist { Name = "CLV_" + Utilities.GetUniqueKey(), Scope = "General", Type = "Equipment" };
            }
        }

        /// <summary>
        /// Reads the change set again by the Id the checklist carries, because its state changes
        /// after the checklist was returned.
        /// </summary>
        private static ChangeSet ChangeSetOf(Checklist checklist)
        {
            return GenericGetsScenario.GetObjectById<ChangeSet>(checklist.ChangeSet.Id);
        }

        /// <summary>
        /// MakeEffectiveOnApproval must be switched off before Setup creates the change set. A
        /// version placed in it then stays Created until SetActive or SetEffective moves it on.
        /// </summary>
        internal static ChangeSet ChangeSetNotEffectiveOnApproval()
        {
            ChangeSetBOScenario changeSet = new ChangeSetBOScenario();
            changeSet.ChangeSet.MakeEffectiveOnApproval = false;
            changeSet.Setup();
            return changeSet.ChangeSet;
        }

        [TestMethod]
        public void SetupWithActivateApprovesItsOwnChangeSet()
        {
            // With Activate alone, the scenario makes and approves its own change set, so version
            // 1 ends Effective.
            ChecklistVersionScenario scenario = new ChecklistVersionScenario { Activate = true };
            scenario.Setup();

            Assert.AreEqual(1, scenario.Entity.Version);
            Assert.AreEqual(ChangeSetSystemState.Approved, ChangeSetOf(scenario.Entity).SystemState);
            Assert.AreEqual(UniversalState.Effective, scenario.Entity.UniversalState);
            scenario.TearDown();
        }

        [TestMethod]
        public void SetupWithMakeEffectiveInAGivenChangeSetMakesTheApprovedVersionEffective()
        {
            ChangeSet changeSet = ChangeSetNotEffectiveOnApproval();
            ChecklistVersionScenario scenario = new ChecklistVersionScenario { ChangeSet = changeSet, MakeEffective = true };
            scenario.Setup();

            Assert.AreEqual(UniversalState.Effective, scenario.Entity.UniversalState);
            // Single() also asserts that the given change set holds exactly this one version.
            Assert.AreEqual(scenario.Entity.Id, ChangeSetOf(scenario.Entity).ChangeSetItemsCollection.Single().ObjectId);
            scenario.TearDown();
            // A change set passed in from outside is still Active after TearDown. Compare the last
            // assert of TearDownTerminatesEveryVersionAndTheChangeSetItMade, where the scenario
            // made the change set itself.
            Assert.AreEqual(UniversalState.Active, GenericGetsScenario.GetObjectById<ChangeSet>(changeSet.Id).UniversalState);
        }

        [TestMethod]
        public void SetActiveRequestsTheApprovalOfAVersionLeftCreated()
        {
            ChecklistVersionScenario scenario = new ChecklistVersionScenario { ChangeSet = ChangeSetNotEffectiveOnApproval() };
            scenario.Setup();
            // Precondition for the test: the version starts Created.
            Assert.AreEqual(UniversalState.Created, scenario.Entity.UniversalState);

            scenario.SetActive();

            Assert.AreEqual(UniversalState.Active, scenario.Entity.UniversalState);
            scenario.TearDown();
        }

        [TestMethod]
        public void SetEffectiveActivatesAVersionLeftCreatedFirst()
        {
            ChecklistVersionScenario scenario = new ChecklistVersionScenario { ChangeSet = ChangeSetNotEffectiveOnApproval() };
            scenario.Setup();

            scenario.SetEffective();

            Assert.AreEqual(UniversalState.Effective, scenario.Entity.UniversalState);
            Assert.AreEqual(ChangeSetSystemState.Approved, ChangeSetOf(scenario.Entity).SystemState);
            scenario.TearDown();
        }

        [TestMethod]
        public void MakingAVersionEffectiveMakesTheOneEffectiveBeforeActive()
        {
            ChecklistVersionScenario first = new ChecklistVersionScenario { Activate = true };
            first.Setup();
            // IsNewDefinition = false and the copied name must both be in place before Setup, so
            // that this Setup makes a second version of the first checklist. The assert below
            // shows that the second version becoming Effective left the first Active.
            ChecklistVersionScenario second = new ChecklistVersionScenario { Activate = true, IsNewDefinition = false };
            second.Entity.Name = first.Entity.Name;
            second.Setup();
            Assert.AreEqual(UniversalState.Active, GenericGetsScenario.GetObjectById<Checklist>(first.Entity.Id).UniversalState);

            // Making the first version Effective again swaps the roles: the second goes back to
            // Active, and a look-up by name returns the first.
            first.SetEffective();

            Assert.AreEqual(UniversalState.Active, GenericGetsScenario.GetObjectById<Checklist>(second.Entity.Id).UniversalState);
            Assert.AreEqual(first.Entity.Id, GenericGetsScenario.GetObjectByName<Checklist>(first.Entity.Name).Id);
            first.TearDown();
            second.TearDown();
        }

        [TestMethod]
        public void TearDownTerminatesEveryVersionAndTheChangeSetItMade()
        {
            ChecklistVersionScenario scenario = new ChecklistVersionScenario();
            scenario.Setup();
            // A further version of the entity gets version 2. The same call with true is expected
            // to fault.
            Checklist next = GenericGetsScenario.CreateObjectVersion(scenario.Entity, false, string.Empty);
            Assert.AreEqual(2, next.Version);
            Assert.ThrowsException<FaultException>(() => GenericGetsScenario.CreateObjectVersion(scenario.Entity, true, string.Empty));

            scenario.TearDown();

            Assert.AreEqual(UniversalState.Terminated, scenario.Entity.UniversalState);
            Assert.AreEqual(UniversalState.Terminated, GenericGetsScenario.GetObjectById<Checklist>(next.Id).UniversalState);
            Assert.AreEqual(UniversalState.Terminated, ChangeSetOf(scenario.Entity).UniversalState);
        }

        [TestMethod]
        public void AnApprovalRoleThatTheUserLacksLeavesTheChangeSetWaitingAndTearDownRejectsIt()
        {
            // The role is created fresh, so the current user lacks it. Approval then waits and the
            // version stays Created, and TearDown rejects the waiting change set.
            ChecklistVersionScenario scenario = new ChecklistVersionScenario { Activate = true, ApprovalRole = SecurityScenario.CreateRole().Name };
            scenario.Setup();

            Assert.AreEqual(UniversalState.Created, scenario.Entity.UniversalState);
            Assert.AreEqual(ChangeSetSystemState.WaitingApproval, ChangeSetOf(scenario.Entity).SystemState);
            scenario.TearDown();
            Assert.AreEqual(ChangeSetSystemState.Rejected, ChangeSetOf(scenario.Entity).SystemState);
        }
    }
}
