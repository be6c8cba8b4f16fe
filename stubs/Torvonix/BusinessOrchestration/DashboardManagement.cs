// Stand-in for the platform's SDK: the dashboard and widget service calls, handed to the in-process server.
namespace Torvonix.Foundation.BusinessOrchestration.DashboardManagement.OutputObjects
{
    /// <summary>The answer of RemoveDashboard.</summary>
    public class RemoveDashboardOutput { }

    /// <summary>The answer of RemoveWidget.</summary>
    public class RemoveWidgetOutput { }
}

namespace Torvonix.Foundation.BusinessOrchestration.DashboardManagement.InputObjects
{
    using Torvonix.Foundation.BusinessObjects;
    using Torvonix.Foundation.BusinessOrchestration.DashboardManagement.OutputObjects;
    using Torvonix.Foundation.Server;

    /// <summary>Takes a dashboard out of the store.</summary>
    public class RemoveDashboardInput
    {
        /// <summary>Gets or sets the dashboard.</summary>
        public Dashboard Dashboard { get; set; }

        /// <summary>Sends the call.</summary>
        public RemoveDashboardOutput RemoveDashboardSync()
        {
            Store.Remove(typeof(Dashboard), this.Dashboard.Id);
            return new RemoveDashboardOutput();
        }
    }

    /// <summary>Takes a widget out of the store.</summary>
    public class RemoveWidgetInput
    {
        /// <summary>Gets or sets the widget.</summary>
        public Widget Widget { get; set; }

        /// <summary>Sends the call.</summary>
        public RemoveWidgetOutput RemoveWidgetSync()
        {
            Store.Remove(typeof(Widget), this.Widget.Id);
            return new RemoveWidgetOutput();
        }
    }
}
