// Stand-in for the platform's SDK: integration entries, the messages they carry between systems, and ERP triggers.
namespace Torvonix.Foundation.Common.Integration
{
    /// <summary>
    /// Where an integration entry stands in its processing.
    /// </summary>
    public enum IntegrationEntrySystemState
    {
        /// <summary>Waiting to be dispatched: the state of a new entry.</summary>
        Waiting,
        /// <summary>Handled by the handler of its route.</summary>
        Processed,
        /// <summary>Its handling failed.</summary>
        Failed,
        /// <summary>No enabled route serves it.</summary>
        Rejected
    }
}

namespace Torvonix.Foundation.BusinessObjects
{
    using System;
    using System.Collections.ObjectModel;
    using Torvonix.Foundation.Common.Integration;

    /// <summary>
    /// A message from a source system to a target system, waiting for or settled by its dispatch.
    /// </summary>
    public class IntegrationEntry : Entity
    {
        /// <summary>Gets or sets the message type, as the IDoc type.</summary>
        public string MessageType { get; set; }

        /// <summary>Gets or sets the message.</summary>
        public IntegrationMessage IntegrationMessage { get; set; }

        /// <summary>Gets or sets the name of the message, as the IDoc number.</summary>
        public string MessageName { get; set; }

        /// <summary>Gets or sets when the message was sent.</summary>
        public DateTime MessageDate { get; set; }

        /// <summary>Gets or sets the event that brought the message.</summary>
        public string EventName { get; set; }

        /// <summary>Gets or sets how many times its handling was retried.</summary>
        public int NumberOfRetries { get; set; }

        /// <summary>Gets or sets the source system.</summary>
        public string SourceSystem { get; set; }

        /// <summary>Gets or sets the target system.</summary>
        public string TargetSystem { get; set; }

        /// <summary>Gets or sets where it stands in its processing.</summary>
        public IntegrationEntrySystemState SystemState { get; set; }
    }

    /// <summary>
    /// The message of an integration entry.
    /// </summary>
    public class IntegrationMessage
    {
        /// <summary>Gets or sets the message, zipped.</summary>
        public byte[] Message { get; set; }

        /// <summary>Gets or sets the context for its handler.</summary>
        public byte[] HandlerContext { get; set; }
    }

    /// <summary>
    /// A collection of integration entries.
    /// </summary>
    public class IntegrationEntryCollection : Collection<IntegrationEntry>
    {
    }
}

namespace Torvonix.Foundation.Erp
{
    using Torvonix.Foundation.BusinessObjects;

    /// <summary>
    /// A trigger of the ERP integration, from a source to a target.
    /// </summary>
    public class ErpTrigger : Entity
    {
        /// <summary>Gets or sets the source name.</summary>
        public string SourceName { get; set; }

        /// <summary>Gets or sets the target name.</summary>
        public string TargetName { get; set; }
    }
}
