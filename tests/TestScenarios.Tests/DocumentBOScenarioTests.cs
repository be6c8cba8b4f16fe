/*
 * Exercises DocumentBOScenario against the live services: constructing the scenario copies a
 * sample PDF named after its folder, Setup stores the document in a change set, and TearDown
 * terminates the document, its later versions and its folder and deletes the local copy. NewFolder
 * and Content pull the stored content back into an empty temp folder so it can be compared byte
 * for byte with Utilities.ShareFileName. Scenario properties such as ChangeSet, ApprovalRole,
 * Activate and MakeEffective are set in the initializer before Setup runs. Tests whose Setup
 * succeeds call TearDown themselves once the assertions are done.
 */
using System.IO;
using System.Linq;
using System.ServiceModel;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using TestScenarios.GenericServicesScenario;
using TestScenarios.Others;
using Torvonix.Foundation.BusinessObjects;
using Torvonix.Foundation.Common.Base;

namespace TestScenarios.Tests
{
    [TestClass]
    public class DocumentBOScenarioTests
    {
        /// <summary>
        /// A GUID-named directory under the system temp path keeps each download apart from other
        /// tests and from earlier runs.
        /// </summary>
        private static string NewFolder()
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Utilities.NewGuid())).FullName;
        }

        /// <summary>
        /// GetDocumentContent writes into the given folder, and the file is then read back under
        /// Entity.Filename, so that name must match the one the download writes.
        /// </summary>
        private static byte[] Content(DocumentBOScenario scenario)
        {
            string folder = NewFolder();
            scenario.GetDocumentContent(folder);
            return File.ReadAllBytes(Path.Combine(folder, scenario.Entity.Filename));
        }

        [TestMethod]
        public void SetupUploadsTheSampleCopiedUnderTheFolderIdAndTearDownRemovesEverything()
        {
            // The _Original copy is removed first so that the check after TearDown shows TearDown
            // writes it back.
            File.Delete(Path.Combine(Utilities.SharePath, "A_Tale_of_Two_Cities_T_Original.pdf"));
            DocumentBOScenario scenario = new DocumentBOScenario();
            // The folder is captured before Setup so its identity and its terminated state can be
            // checked later.
            var folder = scenario.Entity.Folder;
            string local = Path.Combine(Utilities.SharePath, "A_Tale_of_Two_Cities_T_" + folder.Id + ".pdf");
            // The copy named after the folder id already exists right after construction, before
            // Setup runs.
            Assert.IsTrue(File.Exists(local));

            scenario.Setup();

            Assert.AreEqual(UniversalState.Created, scenario.Entity.UniversalState);
            Assert.AreEqual(1, scenario.Entity.Version);
            Assert.AreEqual(folder.Id, scenario.Entity.Folder.Id);
            StringAssert.Contains(scenario.Entity.URL, "uid=");
            // Single throws unless the change set holds exactly one item, and that item must point
            // at this document.
            Assert.AreEqual(scenario.Entity.Id, GenericGetsScenario.GetObjectById<ChangeSet>(scenario.Entity.ChangeSet.Id).ChangeSetItemsCollection.Single().ObjectId);
            CollectionAssert.AreEqual(File.ReadAllBytes(Utilities.ShareFileName), Content(scenario));
            CollectionAssert.Contains(LookupTableScenario.GetLookupTableByName("DocumentGroup").Values.Select(v => v.Value).ToList(), "Epics");
            // A second version is created here so the test can show that TearDown terminates it
            // along with the first version.
            Document next = GenericGetsScenario.CreateObjectVersion(scenario.Entity, false, string.Empty);

            scenario.TearDown();

            Assert.IsFalse(File.Exists(local));
            Assert.IsTrue(File.Exists(Path.Combine(Utilities.SharePath, "A_Tale_of_Two_Cities_T_Original.pdf")));
            Assert.AreEqual(UniversalState.Terminated, scenario.Entity.UniversalState);
            Assert.AreEqual(UniversalState.Terminated, GenericGetsScenario.GetObjectById<Document>(next.Id).UniversalState);
            Assert.AreEqual(UniversalState.Terminated, GenericGetsScenario.GetObjectById<Torvonix.Foundation.BusinessObjects.Folder>(folder.Id).UniversalState);
        }

        [TestMethod]
        public void SetupInAGivenChangeSetWithAnApprovalRoleTheUserLacksLeavesItWaiting()
        {
            // The change set is not made effective on approval, and the new role is one the
            // current user does not hold.
            ChangeSet changeSet = BaseVersionScenarioTests.ChangeSetNotEffectiveOnApproval();
            var role = SecurityScenario.CreateRole();
            DocumentBOScenario scenario = new DocumentBOScenario { ChangeSet = changeSet, ApprovalRole = role.Name, Activate = true };
            // A unique file name keeps the file check after TearDown from being satisfied by a
            // file left over from another run.
            scenario.Entity.Filename = Utilities.NewGuid() + ".pdf";

            scenario.Setup();

            ChangeSet stored = GenericGetsScenario.GetObjectById<ChangeSet>(changeSet.Id);
            Assert.AreEqual(changeSet.Id, scenario.Entity.ChangeSet.Id);
            Assert.AreEqual(role.Id, stored.ApprovalRole.Id);
            // Even with Activate set, the change set stays WaitingApproval and the document stays
            // Created, because nobody with the role has approved it.
            Assert.AreEqual(ChangeSetSystemState.WaitingApproval, stored.SystemState);
            Assert.AreEqual(UniversalState.Created, scenario.Entity.UniversalState);
            CollectionAssert.AreEqual(File.ReadAllBytes(Utilities.ShareFileName), Content(scenario));
            scenario.TearDown();
            Assert.IsFalse(File.Exists(Path.Combine(Utilities.SharePath, scenario.Entity.Filename)));
        }

        [TestMethod]
        public void SetupWithAnApprovalRoleThatDoesNotExistStoresNoDocument()
        {
            DocumentBOScenario scenario = new DocumentBOScenario { ApprovalRole = "No_Such_Role_" + Utilities.NewGuid() };

            // An unknown approval role makes Setup fault; the lookup by name then also faults,
            // which shows no document was stored.
            Assert.ThrowsException<FaultException>(() => scenario.Setup());

            Assert.ThrowsException<FaultException>(() => GenericGetsScenario.GetObjectByName<Document>(scenario.Entity.Name));
        }

        [TestMethod]
        public void GenerateAttributesAddsThemToTheDocumentEntityType()
        {
            DocumentBOScenario scenario = new DocumentBOScenario();

            scenario.GenerateAttributes(2);

            Assert.AreEqual(2, scenario.EntityAttributes.Count);
        }

        [TestMethod]
        public void SetupWithActivateOrMakeEffectiveApprovesTheChangeSet()
        {
            // Each scenario gets its own change set so that approving one does not affect the
            // other.
            DocumentBOScenario active = new DocumentBOScenario { ChangeSet = BaseVersionScenarioTests.ChangeSetNotEffectiveOnApproval(), Activate = true };
            DocumentBOScenario effective = new DocumentBOScenario { ChangeSet = BaseVersionScenarioTests.ChangeSetNotEffectiveOnApproval(), MakeEffective = true };

            active.Setup();
            effective.Setup();

            Assert.AreEqual(UniversalState.Active, active.Entity.UniversalState);
            Assert.AreEqual(UniversalState.Effective, effective.Entity.UniversalState);
            Assert.AreEqual(ChangeSetSystemState.Approved, GenericGetsScenario.GetObjectById<ChangeSet>(effective.ChangeSet.Id).SystemState);
            active.TearDown();
            effective.TearDown();
        }

        [TestMethod]
        public void FullUpdateDocumentSetsAttributesAndReplacesTheContentOnlyWhenAFileIsGiven()
        {
            DocumentBOScenario scenario = new DocumentBOScenario();
            scenario.Setup();
            string file = Path.Combine(NewFolder(), "new.pdf");
            File.WriteAllText(file, "new content");

            // The attributes to set come first, the attribute names to remove second and the file
            // path last; this call sets Pages to 448 and replaces the content with the new file.
            scenario.FullUpdateDocument(new AttributeCollection { { "Pages", 448 } }, null, null, null, null, null, null, null, file);
            scenario.Entity.Keywords = "Revolution";
            // A blank path leaves the content alone, so the content is still "new content"; the
            // call still saves the Keywords just set on the entity.
            scenario.FullUpdateDocument(null, null, null, null, null, null, null, null, " ");

            Assert.AreEqual("Revolution", GenericGetsScenario.GetObjectById<Document>(scenario.Entity.Id).Keywords);
            Assert.AreEqual(448, GenericGetsScenario.LoadAttributes(scenario.Entity).Attributes["Pages"]);
            Assert.AreEqual("new content", System.Text.Encoding.UTF8.GetString(Content(scenario)));
            // The second argument lists attribute names to remove, so Pages disappears from the
            // loaded attributes.
            scenario.FullUpdateDocument(null, new System.Collections.ObjectModel.Collection<string> { "Pages" }, null, null, null, null, null, null, null);
            Assert.IsFalse(GenericGetsScenario.LoadAttributes(scenario.Entity).Attributes.ContainsKey("Pages"));
            scenario.TearDown();
        }
    }
}
