/*
 * Checks the multimedia scenario against the server. Setup creates a multimedia record, either
 * inside a new folder whose parent is the root folder or with no folder at all. TearDown then
 * deletes the record, so fetching it by id raises a FaultException, and leaves any folder it made
 * in place but terminated.
 */
using System.ServiceModel;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using TestScenarios.GenericServicesScenario;
using TestScenarios.Multimedia;

namespace TestScenarios.Tests
{
    using Torvonix.Foundation.BusinessObjects;
    using Torvonix.Foundation.Common.Base;

    [TestClass]
    public class MultimediaBOScenarioTests
    {
        [TestMethod]
        public void SetupInAFolderOfItsOwnAndTearDownDeletesItAndTerminatesTheFolder()
        {
            MultimediaBOScenario scenario = new MultimediaBOScenario();
            scenario.Setup();

            Multimedia multimedia = scenario.Multimedia;
            // The folder is reloaded by id so that its ParentFolder comes from the server; its Id
            // is kept for the check after TearDown.
            Folder folder = GenericGetsScenario.GetObjectById<Folder>(multimedia.Folder.Id);
            Assert.IsTrue(multimedia.Id > 0);
            Assert.AreEqual("General", multimedia.Scope);
            Assert.AreEqual(multimedia.Content.Length, multimedia.FileSize);
            Assert.AreEqual("\\", GenericGetsScenario.GetObjectById<Folder>(folder.ParentFolder.Id).Name);

            scenario.TearDown();

            Assert.ThrowsException<FaultException>(() => GenericGetsScenario.GetObjectById<Multimedia>(multimedia.Id));
            Assert.AreEqual(UniversalState.Terminated, GenericGetsScenario.GetObjectById<Folder>(folder.Id).UniversalState);
        }

        [TestMethod]
        public void SetupWithoutAFolderKeepsTheGivenScope()
        {
            // With false no folder is made, and a Scope assigned before Setup must survive it.
            MultimediaBOScenario scenario = new MultimediaBOScenario(false) { Scope = "Plant" };
            scenario.Setup();

            Assert.IsNull(scenario.Multimedia.Folder);
            Assert.AreEqual("Plant", scenario.Multimedia.Scope);

            scenario.TearDown();
            Assert.ThrowsException<FaultException>(() => GenericGetsScenario.GetObjectById<Multimedia>(scenario.Multimedia.Id));
        }
    }
}
