// Stand-in for the platform's SDK: the ERP integration service calls, handed to the in-process server.
namespace Torvonix.Foundation.BusinessOrchestration.ErpManagement.OutputObjects
{
    using Torvonix.Foundation.BusinessObjects;

    /// <summary>The answer of DispatchIntegrationEntries.</summary>
    public class DispatchIntegrationEntriesOutput
    {
        /// <summary>Gets or sets the entries, as their dispatch settled them.</summary>
        public IntegrationEntryCollection IntegrationEntries { get; set; }
    }
}

namespace Torvonix.Foundation.BusinessOrchestration.ErpManagement.InputObjects
{
    using Torvonix.Foundation.BusinessObjects;
    using Torvonix.Foundation.BusinessOrchestration.ErpManagement.OutputObjects;
    using Torvonix.Foundation.Server;

    /// <summary>Dispatches integration entries to the handlers of their routes.</summary>
    public class DispatchIntegrationEntriesInput
    {
        /// <summary>Gets or sets the entries.</summary>
        public IntegrationEntryCollection IntegrationEntries { get; set; }

        /// <summary>Sends the call.</summary>
        public DispatchIntegrationEntriesOutput DispatchIntegrationEntriesSync()
        {
            return new DispatchIntegrationEntriesOutput { IntegrationEntries = IntegrationServer.Dispatch(this.IntegrationEntries) };
        }
    }
}
