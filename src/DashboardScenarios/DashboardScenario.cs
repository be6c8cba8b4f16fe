/*
 * Builds a randomly filled dashboard fixture for tests, persists it, checks dashboards for
 * equality, and removes what it created. The constructor builds an in-memory Dashboard with a
 * random layout and privacy flag, and loads the scalar-type list into a static cache on first use.
 * GenerateProperties can then add random properties; entity-valued ones create and set up Rule or
 * ChangeSet scenarios, which are remembered for cleanup. Setup writes the public IsPrivate,
 * IsSystem and Type values onto the Dashboard and creates it on the server if it has no Id.
 * TearDown removes it and tears down those dependant scenarios. The static Compare methods assert
 * field by field and recurse through nested dashboards, widgets and properties.
 */
using Torvonix.Foundation.BusinessOrchestration.DashboardManagement.InputObjects;
using Torvonix.Foundation.BusinessOrchestration.GenericServiceManagement.InputObjects;
using Torvonix.Foundation.Common;
using Torvonix.Foundation.Common.Base;
using Torvonix.Foundation.Configuration;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Torvonix.Foundation.BusinessObjects;
using System.Threading;
using Torvonix.Foundation.BusinessOrchestration.EntityTypeManagement.InputObjects;
using Torvonix.Foundation.BusinessOrchestration.GenericServiceManagement.OutputObjects;
using Torvonix.Foundation.BusinessOrchestration.EntityTypeManagement.OutputObjects;
using RuleBOScenario = TestScenarios.RuleScenario;
using ChangeSetBOScenario = TestScenarios.ChangeSetScenario;

namespace TestScenarios.DashboardScenarios
{
    /// <summary>
    /// Intended order of use: construct, optionally change IsPrivate, IsSystem or Type and call
    /// GenerateProperties, then Setup, run the test, and finally TearDown.
    /// </summary>
    public class DashboardScenario
    {
        #region Constructor
        /// <summary>
        /// The parameterless form passes true, so Description stays unset unless the other
        /// constructor is called with false.
        /// </summary>
        public DashboardScenario() : this(true)
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// Records the constructor argument; the Description decision is made from the parameter
        /// itself.
        /// </summary>
        bool hasOnlyMandatoryProperties = false;
        /// <summary>
        /// Set only when Setup created the dashboard, so TearDown never removes a dashboard this
        /// instance did not create.
        /// </summary>
        bool dashboardCreated = false;
        /// <summary>
        /// Holds the Rule and ChangeSet scenarios created by GenerateProperties; TearDown calls
        /// each one's TearDown method through reflection.
        /// </summary>
        List<Object> _DependantScenarioCollection = new List<object>();

        /// <summary>
        /// Replaced by the server's copy in Setup and again in TearDown, so references taken before
        /// those calls may point to a stale object.
        /// </summary>
        public Dashboard Dashboard
        {
            get;
            set;
        }

        /// <summary>
        /// Copied from Dashboard in the constructor and written back onto it by Setup, so changes
        /// made between the two calls take effect.
        /// </summary>
        public bool IsSystem
        {
            get;
            set;
        }

        /// <summary>
        /// Like IsSystem, this is applied to Dashboard in Setup; turning it on later also makes
        /// Setup fill in CreatedBy if that is blank.
        /// </summary>
        public bool IsPrivate
        {
            get;
            set;
        }

        /// <summary>
        /// Starts as DashboardType.Generic and is copied onto Dashboard in Setup before the create
        /// call.
        /// </summary>
        public DashboardType Type
        {
            get;
            set;
        }

        #endregion

        #region Constructor
        /// <summary>
        /// Only the Description depends on hasOnlyMandatoryProperties; every other field is filled
        /// either way.
        /// </summary>
        public DashboardScenario(bool hasOnlyMandatoryProperties)
        {
            //Get all scalar types
            if (_AllScalarTypes == null)
            {
                // The scalar-type list is fetched from the server once and shared by all instances
                // through the static field, so later constructors skip this call.
                GetAllScalarTypesInput _GetAllScalarTypesInput = new GetAllScalarTypesInput();
                _AllScalarTypes = _GetAllScalarTypesInput.GetAllScalarTypesSync().ScalarTypes;
            }

            // Each call creates a fresh Random, so the picks below are independent of any Random
            // used in GenerateProperties.
            this.hasOnlyMandatoryProperties = hasOnlyMandatoryProperties;
            Random r = new Random();

            #region Initialize Dashboard

            // Each scenario builds a new Dashboard; nothing is sent to the server until Setup
            // runs.
            Dashboard = new Dashboard();

            // Enum.GetValues returns the members in order of their values, so the last entry holds
            // the largest underlying value.
            Array _LayoutTypes = Enum.GetValues(typeof(ChildLayoutType));
            // The upper bound of Next is exclusive, so the pick runs from zero through that
            // largest value. For example, values 0, 1 and 2 give Next(0, 3), which yields 0, 1 or
            // 2.
            Dashboard.DashboardLayoutType = (ChildLayoutType)r.Next(0, (int)_LayoutTypes.GetValue(_LayoutTypes.Length - 1) + 1);
            // A GUID suffix keeps names from colliding across runs, and the fixed prefix marks
            // these records as test data.
            Dashboard.Name = "Z - Testing Dashboard " + Utilities.NewGuid();
            Dashboard.DesignLayoutType = DesignLayoutType.Composite;
            // Next(0, 2) returns 0 or 1, so about half of the dashboards are private.
            Dashboard.IsPrivate = (r.Next(0, 2) == 1);
            Dashboard.IsSystem = false;
            // A private dashboard needs an owner, so CreatedBy is set to the current domain user
            // only in that case.
            if (Dashboard.IsPrivate) { Dashboard.CreatedBy = Utilities.DomainUserName; }
            Dashboard.Type = DashboardType.Generic;
            // These mirror the chosen values into the public properties so Setup can reapply them,
            // including any changes the test makes in the meantime.
            IsPrivate = Dashboard.IsPrivate;
            IsSystem = Dashboard.IsSystem;
            Type = Dashboard.Type;

            // Description is the only optional field filled; with hasOnlyMandatoryProperties true
            // it stays at its default.
            if (!hasOnlyMandatoryProperties)
            {
                Dashboard.Description = "Description for " + Dashboard.Name;

            }

            #endregion
        }

        #endregion

        #region Setup and TearDown
        /// <summary>
        /// Must run after any GenerateProperties calls, because the create call sends the Dashboard
        /// together with whatever Properties it holds at that moment.
        /// </summary>
        public void Setup()
        {
            // Reapplies the public flags so values set by the test after construction override the
            // random ones picked by the constructor.
            Dashboard.IsPrivate = IsPrivate;
            Dashboard.IsSystem = IsSystem;
            Dashboard.Type = Type;
            // Covers IsPrivate being switched on after construction, when the constructor did not
            // set CreatedBy.
            if (IsPrivate && string.IsNullOrWhiteSpace(Dashboard.CreatedBy)) { Dashboard.CreatedBy = Utilities.DomainUserName; }
            // An Id of zero or less means the dashboard is not yet persisted; a second Setup call,
            // or a Dashboard already loaded with an Id, creates nothing and leaves
            // dashboardCreated unchanged.
            if (Dashboard.Id <= 0)
            {
                // The create call sends the in-memory Dashboard; its returned object is the
                // persisted version.
                CreateObjectOutput _CreateObjectOutput = new CreateObjectInput()
                {
                    Object = Dashboard
                }.CreateObjectSync();
                // The returned object carries the server-assigned Id, which TearDown needs to
                // reload and remove the dashboard.
                Dashboard = (Dashboard)_CreateObjectOutput.Object;
                // Marks this instance as the owner of the record, enabling removal in TearDown.
                dashboardCreated = true;
            }
        }

        /// <summary>
        /// The dashboard is removed first, then the dependant scenarios; each part has its own
        /// try/catch, so a failure in the first does not stop the second.
        /// </summary>
        public void TearDown()
        {
            //Remove Dashboard
            try
            {
                // Dashboards not created by Setup are left alone.
                if (dashboardCreated)
                {
                    // System dashboards and ones without an Id are skipped.
                    if (Dashboard.Id > 0 && !Dashboard.IsSystem)
                    {
                        // Reloads the dashboard by Id so the state check below sees the server's
                        // current state rather than the local copy, which the test may have
                        // changed.
                        Dashboard = (Dashboard)new GetObjectByIdInput()
                        {
                            Id = Dashboard.Id,
                            Type = new Dashboard()
                        }.GetObjectByIdSync().Instance;
                        // Only an active dashboard is removed; one the test already moved to
                        // another state is left as it is.
                        if (Dashboard.UniversalState == UniversalState.Active)
                        {
                            new RemoveDashboardInput()
                            {
                                Dashboard = Dashboard
                            }.RemoveDashboardSync();
                            // The local copy is marked Final so it matches the state after removal
                            // without another fetch.
                            Dashboard.UniversalState = UniversalState.Final;
                        }
                    }
                }
            }
            catch { }


            // Every exception here is swallowed; because the loop sits inside one try, an
            // exception from one dependant skips the remaining ones.
            try
            {
                // The list is filled only by GenerateProperties calls that created a Rule or
                // ChangeSet entity.
                if (_DependantScenarioCollection != null && _DependantScenarioCollection.Count > 0)
                {
                    // Reflection calls a public instance method named TearDown with no arguments,
                    // so any object added to the list must have one.
                    foreach (var _DependantScenario in _DependantScenarioCollection)
                        _DependantScenario.GetType().InvokeMember("TearDown", BindingFlags.Default | BindingFlags.InvokeMethod, null, _DependantScenario, null);
                }
            }
            catch { }

        }

        #endregion

        #region Compare Methods

        /// <summary>
        /// Only acts when T is exactly Dashboard; for any other type argument nothing is asserted.
        /// </summary>
        public void Compare<T>(T actual, T expected)
        {
            // The check is on the static type argument, so a Dashboard passed as T = object is not
            // compared.
            if (typeof(T) == typeof(Dashboard))
            {
                CompareDashboard(actual as Dashboard, expected as Dashboard);
            }
        }

        /// <summary>
        /// Compares the scalar fields first, then each child collection. Children are matched by
        /// name rather than position, so order does not matter, but counts must agree.
        /// </summary>
        public static void CompareDashboard(Dashboard actual, Dashboard expected)
        {
            // Each Assert stops at the first mismatch, so later fields are not checked after a
            // failure.
            Assert.AreEqual(expected.Name, actual.Name);
            Assert.AreEqual(expected.Description, actual.Description);
            Assert.AreEqual(expected.UniversalState, actual.UniversalState);
            //comparar secundarias
            Assert.AreEqual(expected.DashboardLayoutType, actual.DashboardLayoutType);
            Assert.AreEqual(expected.DesignLayoutType, actual.DesignLayoutType);
            Assert.AreEqual(expected.IsPrivate, actual.IsPrivate);
            Assert.AreEqual(expected.IsSystem, actual.IsSystem);
            Assert.AreEqual(expected.CreatedBy, actual.CreatedBy);
            Assert.AreEqual(expected.Type, actual.Type);
            // When both lists exist, items are paired by the child dashboard's Name, and Find
            // takes the first match, so duplicate names pair with the same actual item. Otherwise
            // the fallback asserts only when one side is null and the other is non-empty: null
            // against null or against an empty list passes. For example, expected null and actual
            // empty raises nothing, while expected null and actual with 2 items fails.
            if (expected.Dashboards != null && actual.Dashboards != null)
            {
                // Checking counts first ensures extra items in actual are caught, since the loop
                // only walks expected.
                Assert.AreEqual(expected.Dashboards.Count, actual.Dashboards.Count);
                foreach (var dashboardDashboard in expected.Dashboards)
                {
                    // The linked dashboard must be non-null on both sides, because its Name is
                    // read directly.
                    var actualDashboardDashboard = actual.Dashboards.Find(dd => dd.Dashboard.Name == dashboardDashboard.Dashboard.Name);
                    Assert.IsNotNull(actualDashboardDashboard);
                    CompareDashboardDashboard(actualDashboardDashboard, dashboardDashboard);
                }
            }
            else if ((expected.Dashboards != null && expected.Dashboards.Count > 0 && actual.Dashboards == null) || (actual.Dashboards != null && actual.Dashboards.Count > 0 && expected.Dashboards == null)) { Assert.AreEqual(expected.Dashboards, actual.Dashboards); }
            // Properties follow the same pattern, matched by property Name.
            if (expected.Properties != null && actual.Properties != null)
            {
                Assert.AreEqual(expected.Properties.Count, actual.Properties.Count);
                foreach (var dashboardProperty in expected.Properties)
                {
                    // Properties are matched by Name, so GenerateProperties calls that produced
                    // duplicate names pair each with the first actual match.
                    var actualDashboardProperty = actual.Properties.Find(dp => dp.Name == dashboardProperty.Name);
                    Assert.IsNotNull(actualDashboardProperty);
                    CompareDashboardProperty(actualDashboardProperty, dashboardProperty);
                }
            }
            else if ((expected.Properties != null && expected.Properties.Count > 0 && actual.Properties == null) || (actual.Properties != null && actual.Properties.Count > 0 && expected.Properties == null)) { Assert.AreEqual(expected.Properties, actual.Properties); }
            // Subscribed dashboard properties are paired by TargetPropertyName rather than by
            // Name.
            if (expected.SubscribedDashboardProperties != null && actual.SubscribedDashboardProperties != null)
            {
                Assert.AreEqual(expected.SubscribedDashboardProperties.Count, actual.SubscribedDashboardProperties.Count);
                foreach (var subscribedDashboardProperty in expected.SubscribedDashboardProperties)
                {
                    // The first entry with the same TargetPropertyName is used, so target names
                    // are expected to be unique within the list.
                    var actualSubscribedDashboardProperty = actual.SubscribedDashboardProperties.Find(dp => dp.TargetPropertyName == subscribedDashboardProperty.TargetPropertyName);
                    Assert.IsNotNull(actualSubscribedDashboardProperty);
                    CompareSubscribedDashboardProperty(actualSubscribedDashboardProperty, subscribedDashboardProperty);
                }
            }
            else if ((expected.SubscribedDashboardProperties != null && expected.SubscribedDashboardProperties.Count > 0 && actual.SubscribedDashboardProperties == null) || (actual.SubscribedDashboardProperties != null && actual.SubscribedDashboardProperties.Count > 0 && expected.SubscribedDashboardProperties == null)) { Assert.AreEqual(expected.SubscribedDashboardProperties, actual.SubscribedDashboardProperties); }
            // Subscribed widget properties use the same pairing by TargetPropertyName.
            if (expected.SubscribedWidgetProperties != null && actual.SubscribedWidgetProperties != null)
            {
                Assert.AreEqual(expected.SubscribedWidgetProperties.Count, actual.SubscribedWidgetProperties.Count);
                foreach (var subscribedDashboardProperty in expected.SubscribedWidgetProperties)
                {
                    var actualSubscribedDashboardProperty = actual.SubscribedWidgetProperties.Find(dp => dp.TargetPropertyName == subscribedDashboardProperty.TargetPropertyName);
                    Assert.IsNotNull(actualSubscribedDashboardProperty);
                    CompareSubscribedWidgetProperty(actualSubscribedDashboardProperty, subscribedDashboardProperty);
                }
            }
            else if ((expected.SubscribedWidgetProperties != null && expected.SubscribedWidgetProperties.Count > 0 && actual.SubscribedWidgetProperties == null) || (actual.SubscribedWidgetProperties != null && actual.SubscribedWidgetProperties.Count > 0 && expected.SubscribedWidgetProperties == null)) { Assert.AreEqual(expected.SubscribedWidgetProperties, actual.SubscribedWidgetProperties); }
            // Widget links are paired by the linked widget's Name, so each entry must have a
            // non-null Widget.
            if (expected.Widgets != null && actual.Widgets != null)
            {
                Assert.AreEqual(expected.Widgets.Count, actual.Widgets.Count);
                foreach (var dashboardWidget in expected.Widgets)
                {
                    // The matched pair is handed to CompareDashboardWidget, which checks the
                    // widget through WidgetScenario.
                    var actualDashboardWidget = actual.Widgets.Find(dd => dd.Widget.Name == dashboardWidget.Widget.Name);
                    Assert.IsNotNull(actualDashboardWidget);
                    CompareDashboardWidget(actualDashboardWidget, dashboardWidget);
                }
            }
            else if ((expected.Widgets != null && expected.Widgets.Count > 0 && actual.Widgets == null) || (actual.Widgets != null && actual.Widgets.Count > 0 && expected.Widgets == null)) { Assert.AreEqual(expected.Widgets, actual.Widgets); }
        }
        /// <summary>
        /// Checks the link fields, then recurses into the linked dashboard through
        /// CompareDashboard, so comparison goes as deep as the nesting of dashboards.
        /// </summary>
        public static void CompareDashboardDashboard(DashboardDashboard actual, DashboardDashboard expected)
        {
            Assert.AreEqual(expected.DashboardOrder, actual.DashboardOrder);
            Assert.AreEqual(expected.DashboardState, actual.DashboardState);
            Assert.AreEqual(expected.Name, actual.Name);
            Assert.AreEqual(expected.UniversalState, actual.UniversalState);
            // Calls back into CompareDashboard, which may call this method again for
            // grandchildren; a dashboard that links back to an ancestor would make this recursion
            // endless.
            CompareDashboard(actual.Dashboard, expected.Dashboard);
            // The link's own properties are matched by Name, like the dashboard's properties.
            if (expected.Properties != null && actual.Properties != null)
            {
                Assert.AreEqual(expected.Properties.Count, actual.Properties.Count);
                foreach (var dashboardProperty in expected.Properties)
                {
                    var actualDashboardProperty = actual.Properties.Find(dp => dp.Name == dashboardProperty.Name);
                    Assert.IsNotNull(actualDashboardProperty);
                    CompareDashboardProperty(actualDashboardProperty, dashboardProperty);
                }
            }
            else if ((expected.Properties != null && expected.Properties.Count > 0 && actual.Properties == null) || (actual.Properties != null && actual.Properties.Count > 0 && expected.Properties == null)) { Assert.AreEqual(expected.Properties, actual.Properties); }
        }
        /// <summary>
        /// Link fields are compared here, while the widget itself and its properties are checked
        /// through WidgetScenario's compare methods.
        /// </summary>
        public static void CompareDashboardWidget(DashboardWidget actual, DashboardWidget expected)
        {
            Assert.AreEqual(expected.Name, actual.Name);
            Assert.AreEqual(expected.WidgetOrder, actual.WidgetOrder);
            Assert.AreEqual(expected.WidgetState, actual.WidgetState);
            Assert.AreEqual(expected.UniversalState, actual.UniversalState);
            // Both Widget references are passed on as they are; CompareDashboard has already used
            // Widget.Name, so they are non-null on that path.
            WidgetScenario.CompareWidget(actual.Widget, expected.Widget);
            if (expected.Properties != null && actual.Properties != null)
            {
                Assert.AreEqual(expected.Properties.Count, actual.Properties.Count);
                foreach (var widgetProperty in expected.Properties)
                {
                    var actualWidgetProperty = actual.Properties.Find(dp => dp.Name == widgetProperty.Name);
                    Assert.IsNotNull(actualWidgetProperty);
                    WidgetScenario.CompareWidgetProperty(actualWidgetProperty, widgetProperty);
                }
            }
            else if ((expected.Properties != null && expected.Properties.Count > 0 && actual.Properties == null) || (actual.Properties != null && actual.Properties.Count > 0 && expected.Properties == null)) { Assert.AreEqual(expected.Properties, actual.Properties); }
        }
        /// <summary>
        /// Properties are compared by value. Related type and entity objects are compared by name
        /// or Id, not by reference, so separately loaded copies can still match.
        /// </summary>
        public static void CompareDashboardProperty(DashboardProperty actual, DashboardProperty expected)
        {
            Assert.AreEqual(expected.Description, actual.Description);
            Assert.AreEqual(expected.IsArray, actual.IsArray);
            Assert.AreEqual(expected.Name, actual.Name);
            // Both parent ids must match, including both being null.
            Assert.AreEqual(expected.ParentDashboardDashboardId, actual.ParentDashboardDashboardId);
            // The Id is compared only when both sides carry a parent link; properties made by
            // GenerateProperties have a null parent, so their Ids are not compared.
            if (actual.ParentDashboardDashboardId.HasValue && expected.ParentDashboardDashboardId.HasValue)
            {
                Assert.AreEqual(expected.Id, actual.Id);
            }
            // Scalar types are compared by Name when both are present; otherwise both must be null
            // for the Assert to pass.
            if (expected.ScalarType != null && actual.ScalarType != null) { Assert.AreEqual(expected.ScalarType.Name, actual.ScalarType.Name); }
            else { Assert.AreEqual(expected.ScalarType, actual.ScalarType); }
            Assert.AreEqual(expected.Value, actual.Value);
            Assert.AreEqual(expected.UniversalState, actual.UniversalState);
            // Entity types follow the same rule: compared by Name when both are set, or both must
            // be null.
            if (expected.EntityType != null && actual.EntityType != null) { Assert.AreEqual(expected.EntityType.Name, actual.EntityType.Name); }
            else { Assert.AreEqual(expected.EntityType, actual.EntityType); }
            // When both entities are present, they must have the same runtime type and the same
            // Id.
            if (expected.Entity != null && actual.Entity != null)
            {
                Assert.AreEqual(expected.Entity.GetType().FullName, actual.Entity.GetType().FullName);
                // The casts require both entities to derive from EntityBase; otherwise the as-cast
                // gives null and reading Id throws.
                Assert.AreEqual((expected.Entity as EntityBase).Id, (actual.Entity as EntityBase).Id);
            }
            else { Assert.AreEqual(expected.Entity, actual.Entity); }
        }
        /// <summary>
        /// Each reference pair is compared deeply when both sides are set; otherwise both must be
        /// null, because Assert.AreEqual fails when exactly one is null.
        /// </summary>
        public static void CompareSubscribedDashboardProperty(SubscribedDashboardProperty actual, SubscribedDashboardProperty expected)
        {
            Assert.AreEqual(expected.DirectionType, actual.DirectionType);
            Assert.AreEqual(expected.TargetPropertyName, actual.TargetPropertyName);
            Assert.AreEqual(expected.UniversalState, actual.UniversalState);
            // The property on the linked dashboard and the dashboard's own property both go
            // through CompareDashboardProperty.
            if (expected.DashboardDashboardProperty != null && actual.DashboardDashboardProperty != null)
            {
                CompareDashboardProperty(actual.DashboardDashboardProperty, expected.DashboardDashboardProperty);
            }
            else { Assert.AreEqual(expected.DashboardDashboardProperty, actual.DashboardDashboardProperty); }
            if (expected.DashboardProperty != null && actual.DashboardProperty != null)
            {
                CompareDashboardProperty(actual.DashboardProperty, expected.DashboardProperty);
            }
            else { Assert.AreEqual(expected.DashboardProperty, actual.DashboardProperty); }
            if (expected.PropertyDashboardDashboard != null && actual.PropertyDashboardDashboard != null)
            {
                CompareDashboardDashboard(actual.PropertyDashboardDashboard, expected.PropertyDashboardDashboard);
            }
            else { Assert.AreEqual(expected.PropertyDashboardDashboard, actual.PropertyDashboardDashboard); }
            if (expected.WidgetAction != null && actual.WidgetAction != null)
            {
                WidgetScenario.CompareWidgetAction(actual.WidgetAction, expected.WidgetAction);
            }
            else { Assert.AreEqual(expected.WidgetAction, actual.WidgetAction); }
            if (expected.ActionDashboardWidget != null && actual.ActionDashboardWidget != null)
            {
                CompareDashboardWidget(actual.ActionDashboardWidget, expected.ActionDashboardWidget);
            }
            else { Assert.AreEqual(expected.ActionDashboardWidget, actual.ActionDashboardWidget); }
        }
        /// <summary>
        /// Follows the same rule: deep comparison when both references are set, and equality,
        /// meaning both null, when either is missing.
        /// </summary>
        public static void CompareSubscribedWidgetProperty(SubscribedWidgetProperty actual, SubscribedWidgetProperty expected)
        {
            Assert.AreEqual(expected.TargetPropertyName, actual.TargetPropertyName);
            Assert.AreEqual(expected.UniversalState, actual.UniversalState);
            // Widget links reuse CompareDashboardWidget, which in turn compares the widget through
            // WidgetScenario.
            if (expected.ActionDashboardWidget != null && actual.ActionDashboardWidget != null)
            {
                CompareDashboardWidget(actual.ActionDashboardWidget, expected.ActionDashboardWidget);
            }
            else { Assert.AreEqual(expected.ActionDashboardWidget, actual.ActionDashboardWidget); }
            if (expected.DashboardWidgetProperty != null && actual.DashboardWidgetProperty != null)
            {
                WidgetScenario.CompareWidgetProperty(actual.DashboardWidgetProperty, expected.DashboardWidgetProperty);
            }
            else { Assert.AreEqual(expected.DashboardWidgetProperty, actual.DashboardWidgetProperty); }
            if (expected.PropertyDashboardWidget != null && actual.PropertyDashboardWidget != null)
            {
                CompareDashboardWidget(actual.PropertyDashboardWidget, expected.PropertyDashboardWidget);
            }
            else { Assert.AreEqual(expected.PropertyDashboardWidget, actual.PropertyDashboardWidget); }
            if (expected.WidgetAction != null && actual.WidgetAction != null)
            {
                WidgetScenario.CompareWidgetAction(actual.WidgetAction, expected.WidgetAction);
            }
            else { Assert.AreEqual(expected.WidgetAction, actual.WidgetAction); }
        }
        #endregion

        #region Properties Methods

        /// <summary>
        /// Each element of types is a template. A ScalarType adds a scalar property. An array of
        /// ScalarType adds an array property whose length comes from the array and whose type comes
        /// from element 0. A Rule or ChangeSet instance adds an entity property.
        /// </summary>
        public void GenerateProperties(object[] types)
        {
            Random r = new Random();
            // Properties from several calls accumulate on the same collection.
            if (Dashboard.Properties == null) Dashboard.Properties = new DashboardPropertyCollection();
            for (int i = 0; i < types.Length; i++)
            {
                DashboardProperty _DashboardProperty = new DashboardProperty();
                // Next(0, 5) returns 0 to 4, so about one property in five gets a null value or
                // null entity.
                bool _null = r.Next(0, 5) == 1;
                // IsArray reflects the template's shape; the Boolean, TimeSpan and Double branches
                // below reset it to false.
                _DashboardProperty.IsArray = types[i] is Array;
                // For arrays, type and value are replaced below by the element type and element 0.
                var type = types[i].GetType();
                var value = types[i];
                int arrSize = 1;
                // The array only carries the size and element type; its other elements are never
                // read.
                if (_DashboardProperty.IsArray)
                {
                    type = type.GetElementType();
                    arrSize = (types[i] as Array).Length;
                    // An empty array or a null first element has no ScalarType to read, so the
                    // value is forced to null.
                    if (arrSize == 0 || (types[i] as Array).GetValue(0) == null) { _null = true; }
                    else
                    {
                        // Element 0 supplies the ScalarType whose NativeType selects the value
                        // generator.
                        value = ((Array)types[i]).GetValue(0);
                    }
                }

                // An exact type match, so only a ScalarType template, not a subclass, reaches the
                // value generators.
                if (type == typeof(ScalarType))
                {
                    _DashboardProperty.ScalarType = value as ScalarType;
                    _DashboardProperty.Entity = null;
                    _DashboardProperty.EntityType = null;
                    if (_null)
                    {
                        _DashboardProperty.Value = null;
                    }
                    else
                    {
                        // Both the short and the fully qualified native type names are accepted. A
                        // NativeType with no matching case assigns no Value.
                        switch ((value as ScalarType).NativeType)
                        {
                            // Each GUID string is distinct, which makes mismatches easy to spot.
                            case "String":
                            case "System.String":
                                List<string> _StringList = new List<string>();
                                for (int j = 0; j < arrSize; j++)
                                {
                                    // arrSize is 1 for non-array templates, so element 0 serves as
                                    // the single value.
                                    _StringList.Add(Utilities.NewGuid());
                                }
                                if (_DashboardProperty.IsArray)
                                {
                                    _DashboardProperty.Value = _StringList.ToArray();
                                }
                                else
                                {
                                    _DashboardProperty.Value = _StringList[0];
                                }
                                break;
                            case "Int32":
                            case "System.Int32":
                                List<int> _IntList = new List<int>();
                                for (int j = 0; j < arrSize; j++)
                                {
                                    // The upper bound is exclusive, so int.MaxValue itself is
                                    // never produced.
                                    _IntList.Add(r.Next(int.MinValue, int.MaxValue));
                                }
                                if (_DashboardProperty.IsArray)
                                {
                                    _DashboardProperty.Value = _IntList.ToArray();
                                }
                                else
                                {
                                    _DashboardProperty.Value = _IntList[0];
                                }
                                break;
                            case "Int16":
                            case "System.Int16":
                                List<short> _ShortList = new List<short>();
                                for (int j = 0; j < arrSize; j++)
                                {
                                    // The result of Next fits in a short, so the cast never wraps;
                                    // short.MaxValue is never produced.
                                    _ShortList.Add((short)r.Next(short.MinValue, short.MaxValue));
                                }
                                if (_DashboardProperty.IsArray)
                                {
                                    _DashboardProperty.Value = _ShortList.ToArray();
                                }
                                else
                                {
                                    _DashboardProperty.Value = _ShortList[0];
                                }
                                break;
                            case "Int64":
                            case "System.Int64":
                                List<long> _LongList = new List<long>();
                                for (int j = 0; j < arrSize; j++)
                                {
                                    // Int64 values are drawn only from the Int32 range.
                                    _LongList.Add(r.Next(int.MinValue, int.MaxValue));
                                }
                                if (_DashboardProperty.IsArray)
                                {
                                    _DashboardProperty.Value = _LongList.ToArray();
                                }
                                else
                                {
                                    _DashboardProperty.Value = _LongList[0];
                                }
                                break;
                            case "Boolean":
                            case "bool":
                            case "System.Boolean":
                                List<bool> _BoolList = new List<bool>();
                                for (int j = 0; j < arrSize; j++)
                                {
                                    _BoolList.Add(r.Next(0, 2) == 1);
                                }
                                // Boolean properties are always stored as a single value: the list
                                // may hold arrSize entries, but only the first is used.
                                _DashboardProperty.IsArray = false;
                                _DashboardProperty.Value = _BoolList[0];
                                break;
                            case "DateTime":
                            case "System.DateTime":
                                List<DateTime> _DateTimeList = new List<DateTime>();
                                for (int j = 0; j < arrSize; j++)
                                {
                                    // Each DateTime element is the current clock time.
                                    _DateTimeList.Add(DateTime.Now);
                                    // The one-second pause makes each element differ from the
                                    // previous one, so an array of 10 takes about 10 seconds to
                                    // build.
                                    Thread.Sleep(1000);
                                }
                                if (_DashboardProperty.IsArray)
                                {
                                    _DashboardProperty.Value = _DateTimeList.ToArray();
                                }
                                else
                                {
                                    _DashboardProperty.Value = _DateTimeList[0];
                                }
                                break;
                            case "TimeSpan":
                            case "System.TimeSpan":
                                List<TimeSpan> _TimeSpanList = new List<TimeSpan>();
                                for (int j = 0; j < arrSize; j++)
                                {
                                    // Ticks are 100 ns each, so int.MaxValue ticks is about 214.7
                                    // seconds; durations stay under roughly three and a half
                                    // minutes.
                                    _TimeSpanList.Add(new TimeSpan(r.Next(0, int.MaxValue)));
                                }
                                // TimeSpan properties are forced to a single value, like Boolean
                                // and Double.
                                _DashboardProperty.IsArray = false;
                                _DashboardProperty.Value = _TimeSpanList[0];
                                break;
                            case "Decimal":
                            case "System.Decimal":
                                List<decimal> _DecimalList = new List<decimal>();
                                for (int j = 0; j < arrSize; j++)
                                {
                                    // r.Next(-1, 2) yields -1, 0 or 1, so about a third of the
                                    // values are zero and the rest are scaled fractions of
                                    // decimal.MaxValue with a random sign.
                                    _DecimalList.Add((decimal)r.NextDouble() * decimal.MaxValue * r.Next(-1, 2));
                                }
                                if (_DashboardProperty.IsArray)
                                {
                                    _DashboardProperty.Value = _DecimalList.ToArray();
                                }
                                else
                                {
                                    _DashboardProperty.Value = _DecimalList[0];
                                }
                                break;
                            case "Double":
                            case "System.Double":
                                List<Double> _DoubleList = new List<double>();
                                for (int j = 0; j < arrSize; j++)
                                {
                                    // Uses the same sign scheme as Decimal, stored as a single
                                    // value; a third of the draws are zero.
                                    _DoubleList.Add(r.NextDouble() * double.MaxValue * r.Next(-1, 2));
                                }
                                // Double properties are stored as a single value even when the
                                // template was an array.
                                _DashboardProperty.IsArray = false;
                                _DashboardProperty.Value = _DoubleList[0];
                                break;
                            case "Byte[]":
                            case "System.Byte[]":
                                // The byte array has 1 to 99 random bytes, and IsArray keeps the
                                // template's value.
                                _DashboardProperty.Value = new byte[r.Next(1, 100)];
                                r.NextBytes((_DashboardProperty.Value as byte[]));
                                break;
                        }
                    }
                }
                else if (value is EntityBase)
                {
                    // Entity properties cannot be arrays.
                    if (_DashboardProperty.IsArray) { throw new NotSupportedException(); }
                    GetEntityTypeByNameInput _GetEntityTypeByNameInput = new GetEntityTypeByNameInput();
                    object dependantScenario = null;
                    object createdEntity = null;
                    // Only Rule and ChangeSet are recognised by runtime type name; for any other
                    // entity the lookup name stays unset.
                    switch (types[i].GetType().Name)
                    {
                        case "Rule":
                            _GetEntityTypeByNameInput.Name = "Rule";
                            if (!_null)
                            {
                                // A real entity is created by setting up its own scenario, so the
                                // property points at a persisted record; the scenario is kept for
                                // cleanup.
                                dependantScenario = new RuleBOScenario.RuleBOScenario();
                                ((RuleBOScenario.RuleBOScenario)dependantScenario).Setup();
                                createdEntity = ((RuleBOScenario.RuleBOScenario)dependantScenario).Rule;
                            }
                            else { createdEntity = null; }
                            break;
                        case "ChangeSet":
                            _GetEntityTypeByNameInput.Name = "ChangeSet";
                            if (!_null)
                            {
                                dependantScenario = new ChangeSetBOScenario.ChangeSetBOScenario();
                                ((ChangeSetBOScenario.ChangeSetBOScenario)dependantScenario).Setup();
                                createdEntity = ((ChangeSetBOScenario.ChangeSetBOScenario)dependantScenario).ChangeSet;
                            }
                            else { createdEntity = null; }
                            break;
                    }
                    // The entity type is looked up even when the entity is null, so a null entity
                    // still has a type.
                    _DashboardProperty.EntityType = _GetEntityTypeByNameInput.GetEntityTypeByNameSync().EntityType;
                    _DashboardProperty.Entity = createdEntity;

                    // Only scenarios actually set up are recorded, so TearDown later removes
                    // exactly those entities.
                    if (dependantScenario != null)
                    {
                        _DependantScenarioCollection.Add(dependantScenario);
                    }
                }

                // Names are numbered from the position in types, starting at 1 on every call; a
                // second call therefore adds names that already exist on the dashboard.
                _DashboardProperty.Name = "DashboardProperty" + (i + 1).ToString();
                _DashboardProperty.Description = "Description for " + _DashboardProperty.Name;
                // A null parent makes the property belong to the dashboard itself, and
                // CompareDashboardProperty then skips the Id check.
                _DashboardProperty.ParentDashboardDashboardId = null;
                Dashboard.Properties.Add(_DashboardProperty);
            }
        }

        /// <summary>
        /// Builds a list of random templates and passes it to the array overload. It needs the
        /// static scalar-type cache that the constructor fills.
        /// </summary>
        public void GenerateProperties(int numProperties)
        {
            Random r = new Random();
            List<object> types = new List<object>();
            for (int i = 0; i < numProperties; i++)
            {
                // there is for now a 1/5 chance to generate an Object type
                if (r.Next(0, 5) != 1)
                {
                    // About four in five properties are scalar, and of those about half are
                    // arrays.
                    bool _isArray = (r.Next(0, 2) == 1);
                    // Any cached scalar type may be chosen, including ones whose NativeType
                    // matches no generator case and so get no value.
                    var type = _AllScalarTypes[r.Next(0, _AllScalarTypes.Count)];
                    if (_isArray)
                    {
                        // Creates an array of 1 to 49 elements of the ScalarType's runtime type,
                        // with only element 0 set. For example, length 7 later yields 7 generated
                        // values for array-capable types.
                        types.Add(Activator.CreateInstance(type.GetType().MakeArrayType(), r.Next(1, 50)));
                        (types[types.Count - 1] as Array).SetValue(type, 0);
                    }
                    else
                    {
                        types.Add(type);
                    }
                }
                else
                {
                    // Entity templates split evenly between Rule and ChangeSet; these instances
                    // only carry the type, and the actual entities are created in the array
                    // overload.
                    switch (r.Next(0, 2))
                    {
                        case 0:
                            types.Add(new Torvonix.Foundation.BusinessObjects.Rule());
                            break;
                        case 1:
                            types.Add(new ChangeSet());
                            break;
                    }
                }
            }
            // The template list is passed on to the array overload, which adds one property per
            // template to Dashboard.Properties.
            GenerateProperties(types.ToArray());
        }


        #endregion

        #region Static Properties
        /// <summary>
        /// Shared by every instance and filled by the first constructor call;
        /// GenerateProperties(int) reads it to pick random scalar types.
        /// </summary>
        private static Torvonix.Foundation.BusinessObjects.ScalarTypeCollection _AllScalarTypes = null;
        #endregion

    }
}
