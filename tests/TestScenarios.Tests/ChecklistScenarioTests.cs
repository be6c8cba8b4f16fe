/*
 * Tests ChecklistScenario and ChecklistVersionReUseObjectsScenario, which is aliased as ReUse.
 * ChecklistScenario.Setup creates a checklist version, either in a change set of its own or in one
 * passed in from a ChangeSetBOScenario. MakeActive, MakeEffective and LockChecklistWithCurrentUser
 * then decide how far the version is taken. ChangeSetOf reads the change set back so that asserts
 * see its stored items and states. When a change set comes from outside, the checklist scenario is
 * torn down before the change set scenario. The ReUse tests cover a shared default checklist that
 * TearDown keeps, a new checklist that TearDown terminates, and no checklist at all, plus the
 * static item builders.
 */
using System.Linq;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using TestScenarios.ChangeSetScenario;
using TestScenarios.ChecklistScenario;
using TestScenarios.GenericServicesScenario;
using Torvonix.Foundation.BusinessObjects;
using Torvonix.Foundation.Common.Base;
using ReUse = TestScenarios.ChecklistScenario.ChecklistVersionReUseObjectsScenario;

namespace TestScenarios.Tests
{
    [TestClass]
    public class ChecklistScenarioTests
    {
        /// <summary>
        /// Reads the change set by the id held on the checklist, so the asserts see its stored
        /// items and system state.
        /// </summary>
        private static ChangeSet ChangeSetOf(Checklist checklist)
        {
            return GenericGetsScenario.GetObjectById<ChangeSet>(checklist.ChangeSet.Id);
        }

        [TestMethod]
        public void SetupCreatesTheFirstVersionInItsOwnChangeSetAndOrdersTheItemsThatDoNotFloat()
        {
            // A and C are ordinary items, and B is floating.
            ChecklistScenario.ChecklistScenario scenario = new ChecklistScenario.ChecklistScenario
            {
                ChecklistItemCol = new ChecklistItemCollection { new ChecklistItem { Name = "A" }, new ChecklistItem { Name = "B", IsFloating = true }, new ChecklistItem { Name = "C" } }
            };
            scenario.Setup();

            Assert.AreEqual(1, scenario.Checklist.Version);
            Assert.AreEqual(UniversalState.Created, scenario.Checklist.UniversalState);
            // Items that do not float are numbered from 1 in list order, and the floating one gets
            // no order: A=1, B=null, C=2.
            CollectionAssert.AreEqual(new int?[] { 1, null, 2 }, scenario.Checklist.Items.Select(i => i.Order).ToArray());
            // When no change set is given, Setup creates one whose single item points at the new
            // version.
            Assert.AreEqual(scenario.Checklist.Id, ChangeSetOf(scenario.Checklist).ChangeSetItemsCollection.Single().ObjectId);
            scenario.TearDown();
        }

        [TestMethod]
        public void SetupWithMakeActiveApprovesTheChangeSet()
        {
            // MakeActive approves the checklist's own change set, which leaves the version Active.
            ChecklistScenario.ChecklistScenario scenario = new ChecklistScenario.ChecklistScenario { MakeActive = true };
            scenario.Setup();

            Assert.AreEqual(UniversalState.Active, scenario.Checklist.UniversalState);
            Assert.AreEqual(ChangeSetSystemState.Approved, ChangeSetOf(scenario.Checklist).SystemState);
            scenario.TearDown();
        }

        [TestMethod]
        public void SetupWithMakeEffectiveMakesItEffectiveAndTerminatesItsChangeSet()
        {
            // MakeEffective gives an Effective version, and its change set ends up Terminated.
            ChecklistScenario.ChecklistScenario scenario = new ChecklistScenario.ChecklistScenario { MakeEffective = true };
            scenario.Setup();

            Assert.AreEqual(UniversalState.Effective, scenario.Checklist.UniversalState);
            Assert.AreEqual(UniversalState.Terminated, ChangeSetOf(scenario.Checklist).UniversalState);
            scenario.TearDown();
        }

        [TestMethod]
        public void SetupWithAGivenChangeSetAndLockMakesALockedVersionInIt()
        {
            ChangeSetBOScenario changeSet = new ChangeSetBOScenario();
            changeSet.Setup();
            // The given ChangeSet is used instead of a new one, and the lock flag leaves the
            // version locked.
            ChecklistScenario.ChecklistScenario scenario = new ChecklistScenario.ChecklistScenario { ChangeSet = changeSet.ChangeSet, LockChecklistWithCurrentUser = true };
            scenario.Setup();

            Assert.AreEqual(changeSet.ChangeSet.Id, scenario.Checklist.ChangeSet.Id);
            Assert.AreEqual(scenario.Checklist.Name, ChangeSetOf(scenario.Checklist).ChangeSetItemsCollection.Single().Name);
            Assert.IsTrue(scenario.Checklist.IsLocked);
            scenario.TearDown();
            // The change set scenario is torn down last, after the checklist scenario that used
            // its change set.
            changeSet.TearDown();
        }

        [TestMethod]
        public void SetupWithAGivenChangeSetAndMakeActiveApprovesThatChangeSet()
        {
            ChangeSetBOScenario changeSet = new ChangeSetBOScenario();
            // MakeEffectiveOnApproval is off, so the approval triggered by MakeActive stops at
            // Active.
            changeSet.ChangeSet.MakeEffectiveOnApproval = false;
            changeSet.Setup();
            ChecklistScenario.ChecklistScenario scenario = new ChecklistScenario.ChecklistScenario { ChangeSet = changeSet.ChangeSet, MakeActive = true };
            scenario.Setup();

            Assert.AreEqual(UniversalState.Active, scenario.Checklist.UniversalState);
            Assert.AreEqual(ChangeSetSystemState.Approved, ChangeSetOf(scenario.Checklist).SystemState);
            scenario.TearDown();
            changeSet.TearDown();
        }

        [TestMethod]
        public void SetupWithAChecklistGivenReusesTheOptionsChecklistAndLocksIt()
        {
            // With a Checklist object given and the CreateNew reuse option, Setup takes its
            // checklist from the reuse scenario and not from ChecklistName. The asserts show the
            // name starts with "CL", differs from ChecklistName, and the version is already
            // Effective.
            ChecklistScenario.ChecklistScenario scenario = new ChecklistScenario.ChecklistScenario { Checklist = new Checklist(), ReUseChecklistOption = ReUse.AvailableChecklistsVersion.CreateNew, LockChecklistWithCurrentUser = true };
            scenario.Setup();

            StringAssert.StartsWith(scenario.Checklist.Name, "CL");
            Assert.AreNotEqual(scenario.ChecklistName, scenario.Checklist.Name);
            Assert.AreEqual(UniversalState.Effective, scenario.Checklist.UniversalState);
            Assert.IsTrue(scenario.Checklist.IsLocked);
            scenario.TearDown();
        }

        [TestMethod]
        public void ASecondSetupUnderTheNameMakesTheNextVersionAndTearDownTerminatesAll()
        {
            ChecklistScenario.ChecklistScenario first = new ChecklistScenario.ChecklistScenario();
            first.Setup();
            // Reusing the first scenario's name makes the second Setup create version 2 of the
            // same checklist.
            ChecklistScenario.ChecklistScenario second = new ChecklistScenario.ChecklistScenario { ChecklistName = first.ChecklistName };
            second.Setup();

            Assert.AreEqual(2, second.Checklist.Version);
            // Only the second scenario is torn down, yet both versions end up Terminated.
            second.TearDown();

            Assert.AreEqual(UniversalState.Terminated, GenericGetsScenario.GetObjectById<Checklist>(first.Checklist.Id).UniversalState);
            Assert.AreEqual(UniversalState.Terminated, GenericGetsScenario.GetObjectById<Checklist>(second.Checklist.Id).UniversalState);
        }

        [TestMethod]
        public void GenerateAttributesAddsThemToTheChecklistType()
        {
            ChecklistScenario.ChecklistScenario scenario = new ChecklistScenario.ChecklistScenario();
            // GenerateAttributes(2) gives exactly two attributes. No Setup is needed for this.
            scenario.GenerateAttributes(2);

            Assert.AreEqual(2, scenario.CheckListVersionAttributes.Count);
        }

        [TestMethod]
        public void ReUseDefaultSharesOneChecklistThatTearDownKeeps()
        {
            // The default option is used three times in a row, and each scenario is torn down. The
            // later ReUse still loads the same id, so TearDown keeps the shared checklist.
            ReUse first = new ReUse();
            first.Setup();
            first.TearDown();
            ChecklistScenario.ChecklistScenario reusing = new ChecklistScenario.ChecklistScenario { Checklist = new Checklist() };
            reusing.Setup();
            reusing.TearDown();
            ReUse second = new ReUse();
            second.Setup();

            // The shared default checklist has this fixed name and three items, and it stays
            // Effective.
            Assert.AreEqual("TestScenariosDefaultChecklist6", second.Checklist.Name);
            Assert.AreEqual(first.Checklist.Id, second.Checklist.Id);
            Assert.AreEqual(3, second.Checklist.Items.Count);
            Assert.AreEqual(UniversalState.Effective, second.Checklist.UniversalState);
        }

        [TestMethod]
        public void ReUseCreateNewMakesAnEffectiveChecklistAndTearDownTerminatesIt()
        {
            // CreateNew builds a new Effective checklist with a single Task item, which TearDown
            // terminates.
            ReUse scenario = new ReUse { ReUseChecklistVersion = ReUse.AvailableChecklistsVersion.CreateNew };
            scenario.Setup();

            Assert.AreEqual(UniversalState.Effective, scenario.Checklist.UniversalState);
            Assert.AreEqual(ActivityType.Task, scenario.Checklist.Items.Single().ActivityType);
            scenario.TearDown();
            Assert.AreEqual(UniversalState.Terminated, GenericGetsScenario.GetObjectById<Checklist>(scenario.Checklist.Id).UniversalState);
        }

        [TestMethod]
        public void ReUseNoneLoadsNoChecklist()
        {
            // With None nothing is loaded, so Checklist stays null and there is nothing to tear
            // down.
            ReUse scenario = new ReUse { ReUseChecklistVersion = ReUse.AvailableChecklistsVersion.None };
            scenario.Setup();

            Assert.IsNull(scenario.Checklist);
        }

        [TestMethod]
        public void ItemBuildersOrderOnlyItemsThatDoNotFloat()
        {
            // With no arguments, the builder gives order 1, one Material parameter and a null
            // Type.
            ChecklistItem task = ReUse.CreateChecklistItemManualTask();
            // With (true, true, "Inspection"), the task has no order and carries the given type.
            ChecklistItem floatingTask = ReUse.CreateChecklistItemManualTask(true, true, "Inspection");
            // The manual action builder stores a rule (Id > 0). The automatic action below gets a
            // different rule and has no order.
            ChecklistItem action = ReUse.CreateChecklistItemManualAction(false, false, "Inspection");
            ChecklistItem automatic = ReUse.CreateChecklistItemAutomaticAction();

            Assert.AreEqual(1, task.Order);
            Assert.AreEqual(ChecklistItemParameterType.Material, task.ChecklistItemParameters.Single().Type);
            Assert.IsNull(task.Type);
            Assert.IsNull(floatingTask.Order);
            Assert.AreEqual("Inspection", floatingTask.Type);
            Assert.AreEqual(ActivityType.Action, action.ActivityType);
            Assert.AreEqual("Inspection", action.Type);
            Assert.IsTrue(action.Rule.Id > 0);
            Assert.AreEqual(ActivityType.Automatic, automatic.ActivityType);
            Assert.IsNull(automatic.Order);
            Assert.AreNotEqual(action.Rule.Id, automatic.Rule.Id);
        }
    }
}
