/*
 * Creates a dashboard widget for tests, removes it and its folder afterwards, and compares widgets
 * field by field with MSTest asserts. The constructor builds a widget with a unique name and a
 * random private flag. Setup writes the IsPrivate and IsSystem properties back onto the widget, so
 * tests may change them before Setup. Setup creates the widget only if it has no Id yet and
 * records that, and TearDown acts only on a widget that Setup created. The static Compare methods
 * check a widget, its actions and its properties, matching children by name.
 */
using Torvonix.Foundation.BusinessObjects;
using Torvonix.Foundation.BusinessOrchestration.DashboardManagement.InputObjects;
using Torvonix.Foundation.BusinessOrchestration.GenericServiceManagement.InputObjects;
using Torvonix.Foundation.BusinessOrchestration.GenericServiceManagement.OutputObjects;
using Torvonix.Foundation.Common.Base;
using System;
using System.Linq;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace TestScenarios.DashboardScenarios
{
    using Folder = Torvonix.Foundation.BusinessObjects.Folder;

    public class WidgetScenario
    {
        public Widget Widget
        {
            get;
            set;
        }

        /// <summary>
        /// Is the widget a system? default is false.
        /// </summary>
        public bool IsSystem { get; set; }

        /// <summary>
        /// Is the widget private?
        /// </summary>
        public bool IsPrivate { get; set; }

        /// <summary>
        /// Folder where widget is saved.
        /// </summary>
        public Folder Folder { get; set; }

        private bool hasOnlyMandatoryProperties = false;

        /// <summary>
        /// Set only when Setup itself created the widget; a widget passed in with an Id is never
        /// removed by TearDown.
        /// </summary>
        private bool widgetCreated = false;

        public WidgetScenario()
            : this(true)
        { }

        public WidgetScenario(bool hasOnlyMandatoryProperties)
        {
            this.hasOnlyMandatoryProperties = hasOnlyMandatoryProperties;

            Random random = new Random();
            Widget = new Widget();
            Widget.Name = "Z - Testing Widget " + Utilities.NewGuid();
            // Next(0, 2) returns 0 or 1, so about half the widgets are private.
            Widget.IsPrivate = random.Next(0, 2) == 1;
            Widget.IsSystem = false;
            if (Widget.IsPrivate)
            {
                // Private widgets carry their creator, which CompareWidget also checks.
                Widget.CreatedBy = Utilities.DomainUserName;
            }
            // These properties, not the widget's own flags, are what Setup writes back.
            this.IsPrivate = Widget.IsPrivate;
            this.IsSystem = Widget.IsSystem;

            // With all properties requested, the widget also gets a description and an addin id.
            if (!hasOnlyMandatoryProperties)
            {
                Widget.Description = string.Format("Description for {0}", Widget.Name);
                Widget.WidgetAddinId = "WidgetForTests";
            }
        }

        public void Setup()
        {
            Widget.IsPrivate = IsPrivate;
            Widget.IsSystem = IsSystem;
            // A widget made private after construction gets the current domain user when no
            // creator is set.
            if (IsPrivate && string.IsNullOrWhiteSpace(Widget.CreatedBy))
            {
                Widget.CreatedBy = Utilities.DomainUserName;
            }

            if (this.Folder != null)
            {
                Widget.Folder = this.Folder;
            }

            // An Id of zero or less means the widget is not yet on the server.
            if (Widget.Id <= 0)
            {
                CreateObjectInput cboInput = new CreateObjectInput();
                cboInput.Object = Widget;
                CreateObjectOutput cboOutput = cboInput.CreateObjectSync();
                // The returned instance carries the Id that TearDown uses.
                Widget = cboOutput.Object as Widget;
                widgetCreated = true;
            }
        }

        public void TearDown()
        {
            // Any exception from the reload, the removal or the folder termination is caught and
            // ignored, and the remaining steps are skipped.
            try
            {
                // System widgets and widgets not created here are left in place.
                if (widgetCreated && Widget.Id > 0 && !Widget.IsSystem)
                {

                    // Reloading lets the removal act on the server's current state.
                    Widget = (new GetObjectByIdInput() { Id = Widget.Id, Type = new Widget() }).GetObjectByIdSync().Instance as Widget;

                    if (Widget.UniversalState == UniversalState.Active)
                    {
                        RemoveWidgetInput rwInput = new RemoveWidgetInput();
                        rwInput.Widget = Widget;
                        rwInput.RemoveWidgetSync();
                        // Only the local copy is marked Terminated, so later checks see that state
                        // without another read.
                        Widget.UniversalState = UniversalState.Terminated;
                    }

                    // The folder of the removed widget is terminated, unless it is the shared
                    // folder named "widgets" (any case). A null Folder throws here and the catch
                    // hides it.
                    if (Widget != null && Widget.Folder.Id > 0 && !Widget.Folder.Name.Equals("widgets", StringComparison.InvariantCultureIgnoreCase))
                    {
                        Folder folder = (new GetObjectByIdInput() { Id = Widget.Folder.Id, Type = new Folder() }).GetObjectByIdSync().Instance as Folder;

                        // A folder that is already terminated is left alone.
                        if (folder.UniversalState != UniversalState.Terminated)
                        {
                            TerminateObjectInput terminateObjectInput = new TerminateObjectInput() { Object = folder };
                            terminateObjectInput.IgnoreLastServiceId = true;
                            terminateObjectInput.TerminateObjectSync();
                        }
                    }
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Only Widget is handled; any other T passes without asserts.
        /// </summary>
        public void Compare<T>(T actual, T expected)
        {
            if (typeof(T) == typeof(Widget))
            {
                CompareWidget(actual as Widget, expected as Widget);
            }
        }

        /// <summary>
        /// Lists present on both sides must have equal counts, and each expected child must be
        /// found by name, so order may differ.
        /// </summary>
        public static void CompareWidget(Widget actual, Widget expected)
        {
            Assert.AreEqual(expected.IconUrl, actual.IconUrl);
            Assert.AreEqual(expected.WidgetAddinId, actual.WidgetAddinId);
            Assert.AreEqual(expected.Name, actual.Name);
            Assert.AreEqual(expected.Description, actual.Description);
            Assert.AreEqual(expected.UniversalState, actual.UniversalState);
            Assert.AreEqual(expected.IsPrivate, actual.IsPrivate);
            Assert.AreEqual(expected.IsSystem, actual.IsSystem);
            Assert.AreEqual(expected.CreatedBy, actual.CreatedBy);

            if (expected.Actions != null && actual.Actions != null)
            {
                Assert.AreEqual(expected.Actions.Count, actual.Actions.Count);
                foreach (WidgetAction action in expected.Actions)
                {
                    WidgetAction actualAction = actual.Actions.Find(wa => wa.Name == action.Name);

                    Assert.IsNotNull(actualAction);
                    CompareWidgetAction(actualAction, action);
                }
            }
            else if ((expected.Actions != null && expected.Actions.Count > 0) && actual.Actions == null ||
                (actual.Actions != null && actual.Actions.Count > 0) && expected.Actions == null)
            {
                // Reached only when one list is null and the other has items, so this assert fails
                // and reports both values; null against an empty list passes.
                Assert.AreEqual(expected.Actions, actual.Actions);
            }

            if (expected.Properties != null && actual.Properties != null)
            {
                Assert.AreEqual(expected.Properties.Count, actual.Properties.Count);
                foreach (WidgetProperty property in expected.Properties)
                {
                    WidgetProperty actualProperty = actual.Properties.Find(wp => wp.Name == property.Name);

                    Assert.IsNotNull(actualProperty);
                    CompareWidgetProperty(actualProperty, property);
                }
            }
            else if ((expected.Properties != null && expected.Properties.Count > 0) && actual.Properties == null ||
                (actual.Properties != null && actual.Properties.Count > 0) && expected.Properties == null)
            {
                // Same rule as for actions: null against a non-empty list fails, and null against
                // empty passes.
                Assert.AreEqual(expected.Properties, actual.Properties);
            }
        }

        /// <summary>
        /// Only name, description and state are compared.
        /// </summary>
        public static void CompareWidgetAction(WidgetAction actual, WidgetAction expected)
        {
            Assert.AreEqual(expected.Name, actual.Name);
            Assert.AreEqual(expected.Description, actual.Description);
            Assert.AreEqual(expected.UniversalState, actual.UniversalState);
        }

        public static void CompareWidgetProperty(WidgetProperty actual, WidgetProperty expected)
        {
            Assert.AreEqual(expected.Description, actual.Description);
            Assert.AreEqual(expected.IsArray, actual.IsArray);
            Assert.AreEqual(expected.Name, actual.Name);
            Assert.AreEqual(expected.IsReadOnly, actual.IsReadOnly);
            Assert.AreEqual(expected.ParentDashboardWidgetId, actual.ParentDashboardWidgetId);
            // Ids are compared only when both properties belong to a dashboard widget; the assert
            // above already requires the two parent ids to match.
            if (actual.ParentDashboardWidgetId.HasValue && expected.ParentDashboardWidgetId.HasValue)
            {
                Assert.AreEqual(expected.Id, actual.Id);
            }

            // Compared by name when both are set; otherwise the assert passes only when both are
            // null.
            if (expected.ScalarType != null && actual.ScalarType != null)
            {
                Assert.AreEqual(expected.ScalarType.Name, actual.ScalarType.Name);
            }
            else
            {
                Assert.AreEqual(expected.ScalarType, actual.ScalarType);
            }

            Assert.AreEqual(expected.Value, actual.Value);
            Assert.AreEqual(expected.UniversalState, actual.UniversalState);

            if (expected.EntityType != null && actual.EntityType != null)
            {
                Assert.AreEqual(expected.EntityType.Name, actual.EntityType.Name);
            }
            else
            {
                Assert.AreEqual(expected.EntityType, actual.EntityType);
            }

            // Entities match by runtime type name and Id; the casts expect both to be EntityBase
            // instances.
            if (expected.Entity != null && actual.Entity != null)
            {
                Assert.AreEqual(expected.Entity.GetType().FullName, actual.Entity.GetType().FullName);
                Assert.AreEqual((expected.Entity as EntityBase).Id, (actual.Entity as EntityBase).Id);
            }
            else
            {
                Assert.AreEqual(expected.Entity, actual.Entity);
            }
        }
    }
}
