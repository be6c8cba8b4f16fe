/*
 * Tests WidgetScenario. The constructor prepares an unsaved Widget, Setup stores it in the given
 * Folder, and TearDown removes it. Whether TearDown also terminates the folder depends on the
 * widget's flags, on whether the widget already existed, and on the folder. Compare and
 * CompareWidget report a mismatch by throwing AssertFailedException, which is how the last test
 * detects each difference.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using TestScenarios.DashboardScenarios;
using TestScenarios.GenericServicesScenario;
using TestScenarios.Others;

namespace TestScenarios.Tests
{
    using TestScenarios.Folder;
    using Torvonix.Foundation.BusinessObjects;
    using Torvonix.Foundation.Common.Base;

    [TestClass]
    public class WidgetScenarioTests
    {
        [TestMethod]
        public void SetupInAFolderAndTearDownRemovesTheWidgetAndTerminatesTheFolder()
        {
            FolderBOScenario folder = new FolderBOScenario();
            folder.Setup();
            // The Widget already exists before Setup, so its CreatedBy and add-in id can be
            // checked first. CreatedBy is expected to be the domain user only when IsPrivate is
            // set.
            WidgetScenario scenario = new WidgetScenario(false) { Folder = folder.Folder };
            Assert.AreEqual(scenario.IsPrivate ? Utilities.DomainUserName : null, scenario.Widget.CreatedBy);
            Assert.AreEqual("WidgetForTests", scenario.Widget.WidgetAddinId);
            scenario.Setup();

            Widget stored = GenericGetsScenario.GetObjectById<Widget>(scenario.Widget.Id);
            Assert.AreEqual(folder.Folder.Id, stored.Folder.Id);
            scenario.Compare(stored, scenario.Widget);
            scenario.TearDown();
            // The widget is deleted outright: reading it by id throws FaultException. The folder
            // it lived in is terminated.
            Assert.ThrowsException<FaultException>(() => GenericGetsScenario.GetObjectById<Widget>(stored.Id));
            Assert.AreEqual(UniversalState.Terminated, GenericGetsScenario.GetObjectById<Folder>(folder.Folder.Id).UniversalState);
        }

        [TestMethod]
        public void SetupCopiesTheFlagsAndTearDownKeepsASystemOrExistingWidgetWithItsFolderAndTheWidgetsFolder()
        {
            FolderBOScenario folder = new FolderBOScenario();
            folder.Setup();
            WidgetScenario scenario = new WidgetScenario { IsPrivate = true, IsSystem = true, Folder = folder.Folder };
            scenario.Setup();
            Assert.IsTrue(scenario.Widget.IsPrivate && scenario.Widget.IsSystem);
            scenario.TearDown();
            // For a private system widget, TearDown is expected to leave the folder Active.
            Assert.AreEqual(UniversalState.Active, GenericGetsScenario.GetObjectById<Folder>(folder.Folder.Id).UniversalState);

            // The scenario is handed an already stored widget. Setup must reuse its id, and
            // TearDown must leave both the widget and its folder Active.
            WidgetScenario existing = new WidgetScenario { Widget = GenericGetsScenario.GetObjectById<Widget>(scenario.Widget.Id) };
            existing.Setup();
            Assert.AreEqual(scenario.Widget.Id, existing.Widget.Id);
            existing.TearDown();
            Assert.AreEqual(UniversalState.Active, GenericGetsScenario.GetObjectById<Widget>(scenario.Widget.Id).UniversalState);
            Assert.AreEqual(UniversalState.Active, GenericGetsScenario.GetObjectById<Folder>(folder.Folder.Id).UniversalState);

            // A folder named "Widgets" is expected to survive TearDown of a widget placed in it.
            Folder widgets = FolderOperations.CreateFolder(0, "Widgets");
            WidgetScenario shared = new WidgetScenario { Folder = widgets };
            shared.Setup();
            shared.TearDown();
            Assert.AreEqual(UniversalState.Active, GenericGetsScenario.GetObjectById<Folder>(widgets.Id).UniversalState);
        }

        [TestMethod]
        public void CompareWidgetComparesActionsAndProperties()
        {
            WidgetScenario scenario = new WidgetScenario(false);
            // Actions and properties are set before Setup so that they are stored with the widget.
            scenario.Widget.Actions = new List<WidgetAction> { new WidgetAction { Name = "Refresh", Description = "Refresh" } };
            scenario.Widget.Properties = new List<WidgetProperty>
            {
                new WidgetProperty { Name = "Size", ScalarType = Utilities.GetScalarTypeByName("Int"), Value = 3 },
                new WidgetProperty { Name = "Folder", EntityType = EntityTypeScenario.GetEntityTypeByName("Folder"), Entity = FolderBOScenario.GetRootFolder() }
            };
            scenario.Setup();
            // Each call fetches a fresh copy, so every change below starts from the unmodified
            // stored widget.
            Func<Widget> read = () => GenericGetsScenario.GetObjectById<Widget>(scenario.Widget.Id);

            scenario.Compare(read(), scenario.Widget);
            // Compare on two different non-widget values is expected not to fail.
            scenario.Compare("a", "b");
            // Each change alters exactly one thing: the icon, an action description, a property
            // value (4L against 3), a scalar type, a property's entity id (−1), or the whole
            // action list.
            Action<Widget>[] changes =
            {
                w => w.IconUrl = "Other",
                w => w.Actions[0].Description = "Other",
                w => w.Properties[0].Value = 4L,
                w => w.Properties[0].ScalarType = null,
                w => w.Properties[1].Entity = new Folder { Id = -1 },
                w => w.Actions = null
            };
            foreach (Action<Widget> change in changes)
            {
                Widget changed = read();
                change(changed);
                // CompareWidget must throw for every single difference, proving each field takes
                // part in the comparison.
                Assert.ThrowsException<AssertFailedException>(() => WidgetScenario.CompareWidget(changed, scenario.Widget));
            }

            scenario.TearDown();
        }
    }
}
