/*
 * Exercises the ChangeSetBOScenario helper against the live services. Each test configures a
 * scenario, calls Setup, drives the change set through RequestApproval or ApproveChangeSet, and
 * asserts on the change set state and on the Checklist each item points at. Setup has to run
 * before the approval calls. Most tests end with TearDown, and the asserts placed after it show
 * what TearDown does to a change set in each state. Settings on scenario.ChangeSet, such as
 * ApprovalRole or MakeEffectiveOnApproval, are changed before Setup so that they are stored with
 * the change set.
 */
using System.Linq;
using System.Security.Principal;
using System.ServiceModel;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using TestScenarios.ChangeSetScenario;
using TestScenarios.GenericServicesScenario;
using TestScenarios.Others;
using Torvonix.Foundation.BusinessObjects;
using Torvonix.Foundation.BusinessOrchestration.ChangeSetManagement.InputObjects;
using Torvonix.Foundation.Common.Base;

namespace TestScenarios.Tests
{
    [TestClass]
    public class ChangeSetBOScenarioTests
    {
        /// <summary>
        /// Reads the Checklist an item refers to through its ObjectId, so asserts see the stored
        /// version and not the in-memory item; the items in these tests all have ObjectType
        /// "Checklist".
        /// </summary>
        private static Checklist Version(ChangeSetItem item)
        {
            return GenericGetsScenario.GetObjectById<Checklist>(item.ObjectId);
        }

        [TestMethod]
        public void SetupMakesAChecklistForEachItemAsked()
        {
            // Two items are asked for. Both ChangeSetItemsCollection and InitialChangeSetItems are
            // expected to hold two entries after Setup.
            ChangeSetBOScenario scenario = new ChangeSetBOScenario { NumberOfChangeSetItems = 2 };
            scenario.Setup();

            Assert.AreEqual(ChangeSetSystemState.Open, scenario.ChangeSet.SystemState);
            Assert.AreEqual(2, scenario.ChangeSet.ChangeSetItemsCollection.Count);
            Assert.AreEqual(2, scenario.InitialChangeSetItems.Count);
            ChangeSetItem item = scenario.ChangeSet.ChangeSetItemsCollection[0];
            Assert.AreEqual("Checklist", item.ObjectType);
            // The stored checklist has the item's name, and its ChangeSet points back to the
            // scenario's change set, so Setup creates each checklist inside that change set.
            Assert.AreEqual(item.Name, Version(item).Name);
            Assert.AreEqual(scenario.ChangeSet.Id, Version(item).ChangeSet.Id);
            scenario.TearDown();
        }

        [TestMethod]
        public void SetupAttachesTheItemsAddedByHand()
        {
            Checklist first = GenericGetsScenario.CreateObject(new Checklist { Name = "CL_" + Utilities.GetUniqueKey() });
            Checklist second = GenericGetsScenario.CreateObject(new Checklist { Name = "CL_" + Utilities.GetUniqueKey() });
            // NumberOfChangeSetItems is 3, but two items are added by hand. The assert below
            // expects exactly those two names, in the order they were added, so here the added
            // items are used instead of generated ones.
            ChangeSetBOScenario scenario = new ChangeSetBOScenario { NumberOfChangeSetItems = 3 };
            scenario.AddChangeSetItem(new ChangeSetItem { ObjectId = first.Id, Name = first.Name, ObjectType = "Checklist", ObjectVersion = 1 });
            // AddChangeSetItems takes a whole collection, while AddChangeSetItem takes a single
            // item; the result below shows both land in call order.
            scenario.AddChangeSetItems(new ChangeSetItemCollection { new ChangeSetItem { ObjectId = second.Id, Name = second.Name, ObjectType = "Checklist", ObjectVersion = 1 } });
            scenario.Setup();

            CollectionAssert.AreEqual(new[] { first.Name, second.Name }, scenario.ChangeSet.ChangeSetItemsCollection.Select(i => i.Name).ToArray());

            // With default settings, approval makes the item versions Effective, as the next
            // assert checks on the second item.
            scenario.RequestApproval();

            Assert.AreEqual(UniversalState.Effective, Version(scenario.ChangeSet.ChangeSetItemsCollection[1]).UniversalState);
            scenario.TearDown();
        }

        [TestMethod]
        public void SetupAsTemplateMakesNoItems()
        {
            // IsTemplate overrides NumberOfChangeSetItems: the change set is stored (Id > 0) but
            // has zero items.
            ChangeSetBOScenario scenario = new ChangeSetBOScenario { IsTemplate = true, NumberOfChangeSetItems = 1 };
            scenario.Setup();

            Assert.IsTrue(scenario.ChangeSet.Id > 0);
            Assert.AreEqual(0, scenario.ChangeSet.ChangeSetItemsCollection.Count);
            scenario.TearDown();
        }

        [TestMethod]
        public void RequestApprovalApprovesAtOnceForAHolderOfTheApprovalRoleAndTearDownTerminates()
        {
            ChangeSetBOScenario scenario = new ChangeSetBOScenario { NumberOfChangeSetItems = 1 };
            // MakeEffectiveOnApproval is switched off before Setup, so approval stops at Active
            // for the item's version instead of Effective.
            scenario.ChangeSet.MakeEffectiveOnApproval = false;
            scenario.Setup();

            scenario.RequestApproval();

            Assert.AreEqual(ChangeSetSystemState.Approved, scenario.ChangeSet.SystemState);
            Assert.AreEqual(UniversalState.Active, Version(scenario.ChangeSet.ChangeSetItemsCollection[0]).UniversalState);
            // TearDown of an approved change set leaves it Terminated.
            scenario.TearDown();
            Assert.AreEqual(UniversalState.Terminated, scenario.ChangeSet.UniversalState);
        }

        [TestMethod]
        public void ApproveChangeSetApprovesItemsAndTheChangeSetOnce()
        {
            ChangeSetBOScenario scenario = new ChangeSetBOScenario { NumberOfChangeSetItems = 1 };
            // The approval role is the scenario's UserRole, which the current user holds, so
            // approval can go through.
            scenario.ChangeSet.ApprovalRole = scenario.UserRole;
            scenario.Setup();

            // The call with true moves the change set to Approved, the item to Active and its
            // checklist version to Effective.
            scenario.ApproveChangeSet(true);

            ChangeSetItem item = scenario.ChangeSet.ChangeSetItemsCollection[0];
            Assert.AreEqual(ChangeSetSystemState.Approved, scenario.ChangeSet.SystemState);
            Assert.AreEqual(UniversalState.Active, item.UniversalState);
            Assert.AreEqual(UniversalState.Effective, Version(item).UniversalState);

            // A second approval on a change set that is already Approved does not throw, and the
            // state stays Approved.
            scenario.ApproveChangeSet();

            Assert.AreEqual(ChangeSetSystemState.Approved, scenario.ChangeSet.SystemState);
            scenario.TearDown();
        }

        [TestMethod]
        public void AChangeSetForAMissingRoleWaitsAndIsRefusedApprovalUntilTheRoleIsGiven()
        {
            ChangeSetBOScenario scenario = new ChangeSetBOScenario { NumberOfChangeSetItems = 1 };
            // MissingRole is a role the current user does not hold, so RequestApproval leaves the
            // change set in WaitingApproval and the version in Created.
            scenario.ChangeSet.ApprovalRole = scenario.MissingRole;
            scenario.Setup();

            scenario.RequestApproval();

            Assert.AreEqual(ChangeSetSystemState.WaitingApproval, scenario.ChangeSet.SystemState);
            Assert.AreEqual(UniversalState.Created, Version(scenario.ChangeSet.ChangeSetItemsCollection[0]).UniversalState);
            // Both ApproveChangeSet forms fault while the current user lacks the role.
            Assert.ThrowsException<FaultException>(() => scenario.ApproveChangeSet(true));
            Assert.ThrowsException<FaultException>(() => scenario.ApproveChangeSet());

            // Once the current Windows user is added to the role, the parameterless approval
            // succeeds.
            scenario.AddUserToRole(scenario.MissingRole, WindowsIdentity.GetCurrent().Name);
            scenario.ApproveChangeSet();

            Assert.AreEqual(ChangeSetSystemState.Approved, scenario.ChangeSet.SystemState);
            scenario.TearDown();
        }

        [TestMethod]
        public void TearDownRejectsAWaitingChangeSet()
        {
            // No item count is set, so the scenario's defaults apply.
            ChangeSetBOScenario scenario = new ChangeSetBOScenario();
            scenario.ChangeSet.ApprovalRole = scenario.MissingRole;
            scenario.Setup();
            scenario.RequestApproval();

            // Rejecting directly faults, because the current user lacks the approval role.
            // TearDown still moves the change set to Rejected, and it does not terminate it.
            Assert.ThrowsException<FaultException>(() => new RejectChangeSetInput { ChangeSet = scenario.ChangeSet }.RejectChangeSetSync());
            scenario.TearDown();

            Assert.AreEqual(ChangeSetSystemState.Rejected, scenario.ChangeSet.SystemState);
            Assert.AreNotEqual(UniversalState.Terminated, scenario.ChangeSet.UniversalState);
        }

        [TestMethod]
        public void UserHoldsUserRoleAndNotMissingRole()
        {
            ChangeSetBOScenario scenario = new ChangeSetBOScenario();

            // The scenario's user account is the name of the current Windows identity.
            Assert.AreEqual(WindowsIdentity.GetCurrent().Name, scenario.User.UserAccount);
            // Role names are read through SecurityScenario. MissingRole exists in the system but
            // is not held, which the approval tests above rely on.
            string[] held = SecurityScenario.GetUser().Roles.Select(r => r.Name).ToArray();
            CollectionAssert.Contains(held, scenario.UserRole.Name);
            CollectionAssert.DoesNotContain(held, scenario.MissingRole.Name);
            Assert.IsNotNull(SecurityScenario.GetRole(scenario.MissingRole.Name));
        }

        [TestMethod]
        public void GenerateAttributesAndTheReloadsLoadWhatIsAsked()
        {
            ChangeSetBOScenario scenario = new ChangeSetBOScenario();
            // Attributes are generated before Setup and written onto the stored change set after
            // it. The asserts expect three attributes to come back.
            scenario.GenerateAttributes();
            scenario.Setup();
            GenericGetsScenario.UpdateObjectAttributes(scenario.ChangeSet, scenario.ChangeSetAttributes);

            // The full reload brings back attributes, relations and current states.
            scenario.ReloadAllChangeSetData();

            Assert.AreEqual(3, scenario.ChangeSet.Attributes.Count);
            Assert.IsNotNull(scenario.ChangeSet.Relations);
            Assert.IsNotNull(scenario.ChangeSet.CurrentStates);

            // With only the second flag set, attributes come back and relations stay null.
            scenario.ReloadChangeSet(false, true, false);
            Assert.AreEqual(3, scenario.ChangeSet.Attributes.Count);
            Assert.IsNull(scenario.ChangeSet.Relations);

            // With no arguments, no extra data is loaded and Attributes is null.
            scenario.ReloadChangeSet();
            Assert.IsNull(scenario.ChangeSet.Attributes);
            scenario.TearDown();
        }
    }
}
