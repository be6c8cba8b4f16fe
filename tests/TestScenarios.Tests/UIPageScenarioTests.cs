/*
 * Tests UIPageScenario, where flags choose which widget settings the page is built with. When a
 * flag asks for a companion object (query, FabLive3D or inner page), Setup creates it and writes
 * its id and name into the page's Settings. No "%" may remain in Settings afterwards. TearDown is
 * expected to terminate the page and clean up the companions. Refresh, Terminate and Unterminate
 * are checked against the server copy.
 */
using System.Linq;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using TestScenarios.GenericServicesScenario;
using Torvonix.Foundation.BusinessObjects;
using Torvonix.Foundation.Common.Base;
using QueryObjectEntity = Torvonix.Foundation.BusinessObjects.QueryObject.QueryObject;
using Scenario = TestScenarios.UIPageScenario.UIPageScenario;

namespace TestScenarios.Tests
{
    [TestClass]
    public class UIPageScenarioTests
    {
        [TestMethod]
        public void SetupCreatesAPageWithThePlainSettings()
        {
            // Explicit Settings of "{}" are expected to be kept verbatim even though the
            // localized-message flag is also set.
            Scenario scenario = new Scenario { Settings = "{}", IsToCreateUILocalizedMessageSettings = true };
            scenario.Setup();

            Assert.IsTrue(scenario.Entity.Id > 0);
            Assert.AreEqual("{}", scenario.Entity.Settings);
            Assert.AreEqual(UIType.Standard, scenario.Entity.UIType);
            Assert.AreEqual(UniversalState.Active, scenario.Entity.UniversalState);
            scenario.TearDown();
        }

        [TestMethod]
        public void SetupWithAQueryObjectWidgetFillsItsIdAndNameAndTearDownDeletesTheQuery()
        {
            Scenario scenario = new Scenario { IsToCreateQueryObjectSettings = true };
            scenario.Setup();
            // The query entity is taken from the scenario before TearDown, because TearDown is
            // expected to null that field.
            QueryObjectEntity query = scenario.queryObjectScenario.Entity;

            // The id must appear in quotes, that is, as a JSON string value in Settings.
            StringAssert.Contains(scenario.Entity.Settings, "\"" + query.Id + "\"");
            StringAssert.Contains(scenario.Entity.Settings, query.Name);
            Assert.IsFalse(scenario.Entity.Settings.Contains("%"));

            scenario.TearDown();

            // After TearDown the page still exists on the server but is Terminated.
            Assert.AreEqual(UniversalState.Terminated, GenericGetsScenario.GetObjectById<UIPage>(scenario.Entity.Id).UniversalState);
            Assert.IsNull(scenario.queryObjectScenario.Entity);
        }

        [TestMethod]
        public void SetupWithALocalizedMessageFillsTheDescription()
        {
            Scenario scenario = new Scenario { IsToCreateUILocalizedMessageSettings = true, LocalizedMessage = "Bom dia" };
            scenario.Setup();

            // The localized message must appear as a quoted string in Settings.
            StringAssert.Contains(scenario.Entity.Settings, "\"Bom dia\"");
            Assert.IsFalse(scenario.Entity.Settings.Contains("%"));
            scenario.TearDown();
        }

        [TestMethod]
        public void SetupWithAFabLive3DWidgetFillsItsIdAndNameAndTearDownTerminatesIt()
        {
            Scenario scenario = new Scenario { IsToCreateFabLive3DSettings = true };
            scenario.Setup();
            FabLive3D fabLive3D = scenario.fablive3DScenario.Entity;

            // The FabLive3D companion is expected to come with ten layers.
            Assert.AreEqual(10, fabLive3D.FabLive3DLayers.Count);
            StringAssert.Contains(scenario.Entity.Settings, "\"" + fabLive3D.Id + "\"");
            StringAssert.Contains(scenario.Entity.Settings, fabLive3D.Name);

            scenario.TearDown();

            // Termination is checked on the scenario's local FabLive3D entity, not on a fresh
            // server read.
            Assert.AreEqual(UniversalState.Terminated, scenario.fablive3DScenario.Entity.UniversalState);
        }

        [TestMethod]
        public void SetupWithAUIPageWidgetFillsTheInnerPageAndTearDownTerminatesBoth()
        {
            Scenario scenario = new Scenario { IsToCreateUIPageSettings = true };
            scenario.Setup();
            UIPage inner = scenario.uiPageScenario.Entity;

            // The inner page is created without settings of its own. Only the outer page refers to
            // it.
            Assert.IsNull(inner.Settings);
            StringAssert.Contains(scenario.Entity.Settings, "\"" + inner.Id + "\"");
            StringAssert.Contains(scenario.Entity.Settings, inner.Name);

            scenario.TearDown();

            Assert.AreEqual(UniversalState.Terminated, scenario.Entity.UniversalState);
            // The inner page is read back from the server to prove TearDown terminated it there
            // too.
            Assert.AreEqual(UniversalState.Terminated, GenericGetsScenario.GetObjectById<UIPage>(inner.Id).UniversalState);
        }

        [TestMethod]
        public void UIPage2WidgetSettingsReferToTwoNewPages()
        {
            Scenario scenario = new Scenario();
            // The settings string is built first and assigned before Setup. Setup then creates two
            // pages and lists their scenarios in uiPageScenarioList.
            scenario.Settings = scenario.ObjectWithUIPage2WidgetSettings();
            scenario.Setup();

            Assert.AreEqual(2, scenario.uiPageScenarioList.Count);
            Assert.IsTrue(scenario.uiPageScenarioList.All(p => scenario.Entity.Settings.Contains("\"" + p.Entity.Id + "\"") && scenario.Entity.Settings.Contains(p.Entity.Name)));
            Assert.IsFalse(scenario.Entity.Settings.Contains("%"));
            scenario.TearDown();
            // The test tears down each page in the list itself after the outer page.
            scenario.uiPageScenarioList.ForEach(p => p.TearDown());
        }

        [TestMethod]
        public void RefreshTerminateAndUnterminateFollowTheServer()
        {
            Scenario scenario = new Scenario { Settings = "{}" };
            scenario.Setup();

            // This change is local only. Refresh must reload the stored "{}".
            scenario.Entity.Settings = "changed here only";
            scenario.Refresh();
            Assert.AreEqual("{}", scenario.Entity.Settings);

            scenario.Terminate();
            Assert.AreEqual(UniversalState.Terminated, scenario.Entity.UniversalState);
            // A second Terminate on a page that is already terminated must not throw, and the page
            // stays Terminated.
            scenario.Terminate(true);
            Assert.AreEqual(UniversalState.Terminated, scenario.Entity.UniversalState);
            scenario.Unterminate(true);
            // Unterminate is verified by a server read, not by the local entity.
            Assert.AreEqual(UniversalState.Active, GenericGetsScenario.GetObjectById<UIPage>(scenario.Entity.Id).UniversalState);
            scenario.TearDown();
        }

        [TestMethod]
        public void CallsOnAnEmptyScenarioDoNothing()
        {
            // Setup is never called, so Entity stays null. Every call below must return without
            // throwing or creating anything.
            Scenario scenario = new Scenario();

            scenario.Refresh();
            scenario.Terminate(true);
            scenario.Unterminate(true);
            scenario.TearDown();

            Assert.IsNull(scenario.Entity);
        }
    }
}
