/*
 * Tests DashboardScenario. It builds a Dashboard in memory when constructed, stores it on Setup,
 * and on TearDown removes it or leaves it in place. GenerateProperties fills Properties from
 * scalar types, arrays of them, entities or a count, and TearDown terminates the entities it
 * creates. Compare and the static CompareDashboard check a stored dashboard against the expected
 * one through child dashboards, widgets, properties and subscriptions, and fail with
 * AssertFailedException. Read loads the stored dashboard by id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using TestScenarios.DashboardScenarios;
using TestScenarios.GenericServicesScenario;
using Torvonix.Foundation.BusinessObjects;
using Torvonix.Foundation.BusinessOrchestration.EntityTypeManagement.InputObjects;
using Torvonix.Foundation.BusinessOrchestration.GenericServiceManagement.InputObjects;
using Torvonix.Foundation.Common.Base;

namespace TestScenarios.Tests
{
    [TestClass]
    public class DashboardScenarioTests
    {
        private static Dashboard Read(DashboardScenario scenario)
        {
            return GenericGetsScenario.GetObjectById<Dashboard>(scenario.Dashboard.Id);
        }

        [TestMethod]
        public void SetupCreatesTheDashboardAndTearDownRemovesIt()
        {
            // The constructor fills Name, Description and CreatedBy before Setup. CreatedBy is the
            // domain user only for a private dashboard.
            DashboardScenario scenario = new DashboardScenario(false);
            Assert.AreEqual(scenario.IsPrivate ? Utilities.DomainUserName : null, scenario.Dashboard.CreatedBy);
            Assert.AreEqual("Description for " + scenario.Dashboard.Name, scenario.Dashboard.Description);
            scenario.Setup();

            scenario.Compare(Read(scenario), scenario.Dashboard);
            scenario.TearDown();
            Assert.ThrowsException<FaultException>(() => Read(scenario));
            // A second TearDown after deletion does not throw.
            scenario.TearDown();
        }

        [TestMethod]
        public void SetupCopiesTheFlagsAndTearDownKeepsASystemOrExistingDashboard()
        {
            // TearDown keeps a system dashboard Active.
            DashboardScenario scenario = new DashboardScenario { IsPrivate = true, IsSystem = true };
            scenario.Setup();
            Assert.IsTrue(scenario.Dashboard.IsPrivate && scenario.Dashboard.IsSystem);
            Assert.AreEqual(Utilities.DomainUserName, Read(scenario).CreatedBy);
            scenario.TearDown();
            Assert.AreEqual(UniversalState.Active, Read(scenario).UniversalState);

            DashboardScenario created = new DashboardScenario();
            created.Setup();
            // Passing an already stored dashboard reuses it, and TearDown on this scenario leaves
            // it Active.
            DashboardScenario existing = new DashboardScenario { Dashboard = created.Dashboard };
            existing.Setup();
            Assert.AreEqual(created.Dashboard.Id, existing.Dashboard.Id);
            existing.TearDown();
            Assert.AreEqual(UniversalState.Active, Read(created).UniversalState);
        }

        [TestMethod]
        public void SetupStoresPropertyValuesWithTheirTypesArraysToo()
        {
            DashboardScenario scenario = new DashboardScenario();
            // One property per scalar type, each with a value of the matching CLR type, plus an
            // int array flagged IsArray.
            scenario.Dashboard.Properties = new DashboardPropertyCollection
            {
                new DashboardProperty { Name = "Int", ScalarType = Utilities.GetScalarTypeByName("Int"), Value = 7 },
                new DashboardProperty { Name = "SmallInt", ScalarType = Utilities.GetScalarTypeByName("SmallInt"), Value = (short)7 },
                new DashboardProperty { Name = "Decimal", ScalarType = Utilities.GetScalarTypeByName("Decimal"), Value = 0.1234567890123456789m },
                new DashboardProperty { Name = "Time", ScalarType = Utilities.GetScalarTypeByName("Time"), Value = TimeSpan.FromMinutes(7) },
                new DashboardProperty { Name = "Ints", ScalarType = Utilities.GetScalarTypeByName("Int"), IsArray = true, Value = new[] { 1, 2 } }
            };
            // The values are captured before Setup so they can be compared with what is read back.
            List<object> values = scenario.Dashboard.Properties.Select(p => p.Value).ToList();

            scenario.Setup();

            List<object> read = Read(scenario).Properties.Select(p => p.Value).ToList();
            // The first four values compare with Equals. The array is compared element by element,
            // because arrays compare by reference.
            CollectionAssert.AreEqual(values.Take(4).ToList(), read.Take(4).ToList());
            CollectionAssert.AreEqual((int[])values[4], (int[])read[4]);
            scenario.TearDown();
        }

        [TestMethod]
        public void GeneratePropertiesGivesValuesOfEachScalarTypeArraysOfThemAndNullValues()
        {
            // Builds the input list: each scalar type, then an array per type, then a one-element
            // array holding null.
            ScalarTypeCollection scalarTypes = new GetAllScalarTypesInput().GetAllScalarTypesSync().ScalarTypes;
            List<object> types = scalarTypes.Cast<object>().ToList();
            // DateTime gets a one-element array and every other type two elements, so the length
            // check sees 1 or 2.
            types.AddRange(scalarTypes.Select(s => s.NativeType == "System.DateTime" ? new[] { s } : new[] { s, s }));
            // The null ScalarType in an array gives the last property, which is checked after the
            // loop.
            types.Add(new ScalarType[1]);
            DashboardScenario scenario = new DashboardScenario();
            scenario.GenerateProperties(types.ToArray());

            Assert.AreEqual(types.Count, scenario.Dashboard.Properties.Count);
            // These native types never give array properties, even when an array is passed.
            string[] scalarOnly = { "System.Boolean", "System.Double", "System.TimeSpan" };
            for (int i = 0; i < types.Count - 1; i++)
            {
                DashboardProperty property = scenario.Dashboard.Properties[i];
                Type native = Type.GetType(property.ScalarType.NativeType);
                // Names are numbered from 1 in input order, so index 0 gives "DashboardProperty1".
                Assert.AreEqual("DashboardProperty" + (i + 1), property.Name);
                // A property may be generated with a null value, and then it is skipped.
                if (property.Value == null)
                {
                    continue;
                }

                bool array = types[i] is Array && !scalarOnly.Contains(native.FullName);
                Assert.AreEqual(array, property.IsArray);
                // byte[] stays the value type even for arrays and is not wrapped into byte[][].
                // For example, Int32 with a two-element input gives Int32[] of length 2.
                Assert.AreEqual(array && native != typeof(byte[]) ? native.MakeArrayType() : native, property.Value.GetType());
                if (array && native != typeof(byte[]))
                {
                    Assert.AreEqual(((Array)types[i]).Length, ((Array)property.Value).Length);
                }
            }

            DashboardProperty empty = scenario.Dashboard.Properties.Last();
            Assert.IsTrue(empty.IsArray);
            Assert.IsNull(empty.ScalarType);
            Assert.IsNull(empty.Value);
        }

        [TestMethod]
        public void GeneratePropertiesLinksNewRulesAndChangeSetsThatTearDownTerminates()
        {
            DashboardScenario scenario = new DashboardScenario();
            // An array of entities throws NotSupportedException.
            Assert.ThrowsException<NotSupportedException>(() => scenario.GenerateProperties(new object[] { new[] { new Rule() } }));
            // Each Rule or ChangeSet becomes an entity property, and the EntityType names follow
            // input order.
            scenario.GenerateProperties(new object[] { new Rule(), new Rule(), new ChangeSet(), new ChangeSet() });
            scenario.Setup();

            scenario.Compare(Read(scenario), scenario.Dashboard);
            string[] entityTypes = scenario.Dashboard.Properties.Select(p => p.EntityType.Name).ToArray();
            CollectionAssert.AreEqual(new[] { "Rule", "Rule", "ChangeSet", "ChangeSet" }, entityTypes);
            scenario.TearDown();
            Assert.ThrowsException<FaultException>(() => Read(scenario));
            // OfType skips null entities. Each stored entity, read by type and id, must be
            // Terminated.
            foreach (EntityBase entity in scenario.Dashboard.Properties.Select(p => p.Entity).OfType<EntityBase>())
            {
                Entity stored = (Entity)new GetObjectByIdInput { Type = entity, Id = entity.Id }.GetObjectByIdSync().Instance;
                Assert.AreEqual(UniversalState.Terminated, stored.UniversalState);
            }
        }

        [TestMethod]
        public void GeneratePropertiesOfACountGivesScalarOrEntityProperties()
        {
            DashboardScenario scenario = new DashboardScenario();
            scenario.GenerateProperties(2);

            Assert.AreEqual(2, scenario.Dashboard.Properties.Count);
            // Each property has exactly one of ScalarType and EntityType.
            Assert.IsTrue(scenario.Dashboard.Properties.All(p => (p.ScalarType == null) != (p.EntityType == null)));
            scenario.TearDown();
        }

        [TestMethod]
        public void CompareDashboardComparesChildDashboardsWidgetsPropertiesAndSubscriptions()
        {
            // The widget and the child dashboard are stored first, so the links below point at
            // stored objects.
            WidgetScenario widget = new WidgetScenario(false);
            widget.Setup();
            DashboardScenario child = new DashboardScenario();
            child.Setup();
            DashboardScenario scenario = new DashboardScenario();
            scenario.GenerateProperties(new object[] { Utilities.GetScalarTypeByName("VarChar") });
            DashboardDashboard dashboard = new DashboardDashboard { Name = "Child", DashboardOrder = 1, Dashboard = child.Dashboard, Properties = new DashboardPropertyCollection() };
            DashboardWidget dashboardWidget = new DashboardWidget { Name = "Widget", WidgetOrder = 1, Widget = widget.Widget, Properties = new List<WidgetProperty> { new WidgetProperty { Name = "Size", Value = 3 } } };
            WidgetAction action = new WidgetAction { Name = "Refresh" };
            scenario.Dashboard.Dashboards = new List<DashboardDashboard> { dashboard };
            scenario.Dashboard.Widgets = new List<DashboardWidget> { dashboardWidget };
            // Both subscriptions target "Size" and share one widget action on the same widget.
            scenario.Dashboard.SubscribedDashboardProperties = new List<SubscribedDashboardProperty> { new SubscribedDashboardProperty { TargetPropertyName = "Size", DashboardProperty = scenario.Dashboard.Properties[0], PropertyDashboardDashboard = dashboard, WidgetAction = action, ActionDashboardWidget = dashboardWidget } };
            scenario.Dashboard.SubscribedWidgetProperties = new List<SubscribedWidgetProperty> { new SubscribedWidgetProperty { TargetPropertyName = "Size", DashboardWidgetProperty = dashboardWidget.Properties[0], PropertyDashboardWidget = dashboardWidget, WidgetAction = action, ActionDashboardWidget = dashboardWidget } };
            scenario.Setup();

            DashboardScenario.CompareDashboard(Read(scenario), scenario.Dashboard);
            // Compare on two different strings does not fail here.
            scenario.Compare("a", "b");
            // Each change alters one level: name, property, child order, child dashboard, widget,
            // widget property, subscription, action, or a null widget list. Each one on its own
            // must make CompareDashboard fail.
            Action<Dashboard>[] changes =
            {
                d => d.Name = "Other",
                d => d.Properties[0].Description = "Other",
                d => d.Dashboards[0].DashboardOrder = 2,
                d => d.Dashboards[0].Dashboard.Description = "Other",
                d => d.Widgets[0].Widget.Description = "Other",
                d => d.Widgets[0].Properties[0].IsReadOnly = true,
                d => d.SubscribedDashboardProperties[0].DirectionType = "Other",
                d => d.SubscribedWidgetProperties[0].WidgetAction = null,
                d => d.Widgets = null
            };
            foreach (Action<Dashboard> change in changes)
            {
                // A fresh read for each change keeps exactly one difference per check.
                Dashboard changed = Read(scenario);
                change(changed);
                Assert.ThrowsException<AssertFailedException>(() => DashboardScenario.CompareDashboard(changed, scenario.Dashboard));
            }

            scenario.TearDown();
        }
    }
}
