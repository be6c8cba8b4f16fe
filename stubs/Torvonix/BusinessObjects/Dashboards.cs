// Stand-in for the platform's SDK: dashboards, widgets, their properties, actions and subscriptions.
namespace Torvonix.Foundation.BusinessObjects
{
    using System.Collections.Generic;

    /// <summary>
    /// How a dashboard lays out its children.
    /// </summary>
    public enum ChildLayoutType
    {
        /// <summary>One below the other.</summary>
        Vertical,
        /// <summary>Side by side.</summary>
        Horizontal
    }

    /// <summary>
    /// How a dashboard is designed.
    /// </summary>
    public enum DesignLayoutType
    {
        /// <summary>Made of other dashboards and widgets.</summary>
        Composite
    }

    /// <summary>
    /// The kind of a dashboard.
    /// </summary>
    public enum DashboardType
    {
        /// <summary>A generic dashboard.</summary>
        Generic
    }

    /// <summary>
    /// A dashboard: its layout, properties, child dashboards, widgets and subscriptions.
    /// </summary>
    public class Dashboard : Entity
    {
        /// <summary>Gets or sets how the children are laid out.</summary>
        public ChildLayoutType DashboardLayoutType { get; set; }

        /// <summary>Gets or sets how it is designed.</summary>
        public DesignLayoutType DesignLayoutType { get; set; }

        /// <summary>Gets or sets whether only its owner sees it.</summary>
        public bool IsPrivate { get; set; }

        /// <summary>Gets or sets whether it belongs to the platform.</summary>
        public bool IsSystem { get; set; }

        /// <summary>Gets or sets the kind.</summary>
        public DashboardType Type { get; set; }

        /// <summary>Gets or sets the child dashboards.</summary>
        public List<DashboardDashboard> Dashboards { get; set; }

        /// <summary>Gets or sets the properties.</summary>
        public DashboardPropertyCollection Properties { get; set; }

        /// <summary>Gets or sets the subscriptions to dashboard properties.</summary>
        public List<SubscribedDashboardProperty> SubscribedDashboardProperties { get; set; }

        /// <summary>Gets or sets the subscriptions to widget properties.</summary>
        public List<SubscribedWidgetProperty> SubscribedWidgetProperties { get; set; }

        /// <summary>Gets or sets the widgets.</summary>
        public List<DashboardWidget> Widgets { get; set; }
    }

    /// <summary>
    /// A dashboard placed in another dashboard.
    /// </summary>
    public class DashboardDashboard : Entity
    {
        /// <summary>Gets or sets its place among the children.</summary>
        public int DashboardOrder { get; set; }

        /// <summary>Gets or sets how it is shown.</summary>
        public string DashboardState { get; set; }

        /// <summary>Gets or sets the dashboard placed.</summary>
        public Dashboard Dashboard { get; set; }

        /// <summary>Gets or sets its properties in the parent.</summary>
        public DashboardPropertyCollection Properties { get; set; }
    }

    /// <summary>
    /// A widget placed in a dashboard.
    /// </summary>
    public class DashboardWidget : Entity
    {
        /// <summary>Gets or sets its place among the widgets.</summary>
        public int WidgetOrder { get; set; }

        /// <summary>Gets or sets how it is shown.</summary>
        public string WidgetState { get; set; }

        /// <summary>Gets or sets the widget placed.</summary>
        public Widget Widget { get; set; }

        /// <summary>Gets or sets its properties in the dashboard.</summary>
        public List<WidgetProperty> Properties { get; set; }
    }

    /// <summary>
    /// A property of a dashboard: a value of a scalar type (or an array of them), or an object of an entity type.
    /// </summary>
    public class DashboardProperty : Entity
    {
        /// <summary>Gets or sets whether the value is an array.</summary>
        public bool IsArray { get; set; }

        /// <summary>Gets or sets the Id of the child dashboard that it belongs to.</summary>
        public long? ParentDashboardDashboardId { get; set; }

        /// <summary>Gets or sets the scalar type of the value.</summary>
        public ScalarType ScalarType { get; set; }

        /// <summary>Gets or sets the value.</summary>
        public object Value { get; set; }

        /// <summary>Gets or sets the entity type of the object.</summary>
        public EntityType EntityType { get; set; }

        /// <summary>Gets or sets the object.</summary>
        public object Entity { get; set; }
    }

    /// <summary>
    /// A collection of dashboard properties.
    /// </summary>
    public class DashboardPropertyCollection : List<DashboardProperty>
    {
    }

    /// <summary>
    /// A dashboard property that follows another property or a widget action.
    /// </summary>
    public class SubscribedDashboardProperty : Entity
    {
        /// <summary>Gets or sets the direction of the subscription.</summary>
        public string DirectionType { get; set; }

        /// <summary>Gets or sets the name of the property followed.</summary>
        public string TargetPropertyName { get; set; }

        /// <summary>Gets or sets the property of the child dashboard.</summary>
        public DashboardProperty DashboardDashboardProperty { get; set; }

        /// <summary>Gets or sets the dashboard property.</summary>
        public DashboardProperty DashboardProperty { get; set; }

        /// <summary>Gets or sets the child dashboard of the property.</summary>
        public DashboardDashboard PropertyDashboardDashboard { get; set; }

        /// <summary>Gets or sets the widget action.</summary>
        public WidgetAction WidgetAction { get; set; }

        /// <summary>Gets or sets the widget of the action.</summary>
        public DashboardWidget ActionDashboardWidget { get; set; }
    }

    /// <summary>
    /// A widget property that follows another property or a widget action.
    /// </summary>
    public class SubscribedWidgetProperty : Entity
    {
        /// <summary>Gets or sets the name of the property followed.</summary>
        public string TargetPropertyName { get; set; }

        /// <summary>Gets or sets the widget of the action.</summary>
        public DashboardWidget ActionDashboardWidget { get; set; }

        /// <summary>Gets or sets the widget property.</summary>
        public WidgetProperty DashboardWidgetProperty { get; set; }

        /// <summary>Gets or sets the widget of the property.</summary>
        public DashboardWidget PropertyDashboardWidget { get; set; }

        /// <summary>Gets or sets the widget action.</summary>
        public WidgetAction WidgetAction { get; set; }
    }

    /// <summary>
    /// A widget, kept in a folder, with its actions and properties.
    /// </summary>
    public class Widget : Entity
    {
        /// <summary>Gets or sets the URL of its icon.</summary>
        public string IconUrl { get; set; }

        /// <summary>Gets or sets the add-in that shows it.</summary>
        public string WidgetAddinId { get; set; }

        /// <summary>Gets or sets whether only its owner sees it.</summary>
        public bool IsPrivate { get; set; }

        /// <summary>Gets or sets whether it belongs to the platform.</summary>
        public bool IsSystem { get; set; }

        /// <summary>Gets or sets the folder.</summary>
        public Folder Folder { get; set; }

        /// <summary>Gets or sets the actions.</summary>
        public List<WidgetAction> Actions { get; set; }

        /// <summary>Gets or sets the properties.</summary>
        public List<WidgetProperty> Properties { get; set; }
    }

    /// <summary>
    /// An action of a widget.
    /// </summary>
    public class WidgetAction : Entity
    {
    }

    /// <summary>
    /// A property of a widget: a value of a scalar type (or an array of them), or an object of an entity type.
    /// </summary>
    public class WidgetProperty : Entity
    {
        /// <summary>Gets or sets whether the value is an array.</summary>
        public bool IsArray { get; set; }

        /// <summary>Gets or sets whether it cannot be changed.</summary>
        public bool IsReadOnly { get; set; }

        /// <summary>Gets or sets the Id of the dashboard widget that it belongs to.</summary>
        public long? ParentDashboardWidgetId { get; set; }

        /// <summary>Gets or sets the scalar type of the value.</summary>
        public ScalarType ScalarType { get; set; }

        /// <summary>Gets or sets the value.</summary>
        public object Value { get; set; }

        /// <summary>Gets or sets the entity type of the object.</summary>
        public EntityType EntityType { get; set; }

        /// <summary>Gets or sets the object.</summary>
        public object Entity { get; set; }
    }
}
