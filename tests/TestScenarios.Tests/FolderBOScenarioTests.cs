/*
 * Checks the folder scenario and the FolderOperations helpers: a folder is created under the root
 * or under a given parent, and termination leaves it readable in the Terminated state.
 * ParentFolder must be set before Setup to use a parent other than the root, and TearDown may run
 * again on a folder it already terminated.
 */
using Microsoft.VisualStudio.TestTools.UnitTesting;
using TestScenarios.Folder;
using TestScenarios.GenericServicesScenario;
using Torvonix.Foundation.Common.Base;

namespace TestScenarios.Tests
{
    [TestClass]
    public class FolderBOScenarioTests
    {
        [TestMethod]
        public void SetupCreatesADefaultFolderUnderTheRootAndTearDownTerminatesIt()
        {
            FolderBOScenario scenario = new FolderBOScenario();
            scenario.Setup();

            // The root folder's name is a single backslash.
            Assert.AreEqual("\\", scenario.ParentFolder.Name);
            Assert.AreEqual(scenario.ParentFolder.Id, scenario.Folder.ParentFolder.Id);
            Assert.AreEqual(FolderBOScenario.GetRootFolder().Id, scenario.ParentFolder.Id);

            scenario.TearDown();
            // Termination keeps the folder readable by id; only its state changes.
            Assert.AreEqual(UniversalState.Terminated, GenericGetsScenario.GetObjectById<Torvonix.Foundation.BusinessObjects.Folder>(scenario.Folder.Id).UniversalState);
            // A second TearDown on the already terminated folder must pass without an exception.
            scenario.TearDown();
        }

        [TestMethod]
        public void SetupCreatesTheFolderUnderAGivenParent()
        {
            FolderBOScenario parent = new FolderBOScenario();
            parent.Setup();
            // ParentFolder is set before Setup, so the new folder is made under the other
            // scenario's folder instead of the root.
            FolderBOScenario scenario = new FolderBOScenario { ParentFolder = parent.Folder };
            scenario.Setup();

            Assert.AreEqual(parent.Folder.Id, scenario.Folder.ParentFolder.Id);
        }

        [TestMethod]
        public void FolderOperationsCreateUnderTheRootOrAParentAndTerminate()
        {
            // Parent id 0 and no name give a folder under the root whose generated name is also
            // used as its description.
            Torvonix.Foundation.BusinessObjects.Folder root = FolderOperations.CreateFolder(0, null);
            Assert.AreEqual("\\", root.ParentFolder.Name);
            Assert.AreEqual(root.Name, root.Description);

            Torvonix.Foundation.BusinessObjects.Folder child = FolderOperations.CreateFolder(root.Id, "Child" + Utilities.GetUniqueKey());
            Assert.AreEqual(root.Id, child.ParentFolder.Id);

            FolderOperations.TerminateFolder(child.Id);
            Assert.AreEqual(UniversalState.Terminated, GenericGetsScenario.GetObjectById<Torvonix.Foundation.BusinessObjects.Folder>(child.Id).UniversalState);
        }
    }
}
