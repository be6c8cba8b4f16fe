// Stand-in for the platform's SDK: the query object service calls, handed to the in-process server.
namespace Torvonix.Foundation.BusinessOrchestration.QueryManagement.OutputObjects
{
    /// <summary>The answer of DeleteQueryObject.</summary>
    public class DeleteQueryObjectOutput
    {
    }
}

namespace Torvonix.Foundation.BusinessOrchestration.QueryManagement.InputObjects
{
    using Torvonix.Foundation.BusinessOrchestration.QueryManagement.OutputObjects;
    using Torvonix.Foundation.Server;

    /// <summary>Deletes a query object.</summary>
    public class DeleteQueryObjectInput
    {
        /// <summary>Gets or sets the query object.</summary>
        public BusinessObjects.QueryObject.QueryObject QueryObject { get; set; }

        /// <summary>Sends the call.</summary>
        public DeleteQueryObjectOutput DeleteQueryObjectSync()
        {
            Store.Remove(typeof(BusinessObjects.QueryObject.QueryObject), this.QueryObject.Id);
            return new DeleteQueryObjectOutput();
        }
    }
}
