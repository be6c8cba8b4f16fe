// Stand-in for the platform's SDK: the attachment services of the generic services, handed to the in-process server.
namespace Torvonix.Foundation.BusinessOrchestration.GenericServiceManagement.OutputObjects
{
    using Torvonix.Foundation.BusinessObjects;

    /// <summary>The answer of FullUpdateEntityAttachments.</summary>
    public class FullUpdateEntityAttachmentsOutput
    {
    }

    /// <summary>The answer of GetAttachmentsForEntity.</summary>
    public class GetAttachmentsForEntityOutput
    {
        /// <summary>Gets or sets the object's attachments.</summary>
        public EntityDocumentationCollection Attachments { get; set; }
    }
}

namespace Torvonix.Foundation.BusinessOrchestration.GenericServiceManagement.InputObjects
{
    using System.Collections.Generic;
    using Torvonix.Foundation.BusinessObjects;
    using Torvonix.Foundation.BusinessOrchestration.GenericServiceManagement.OutputObjects;
    using Torvonix.Foundation.Server;

    /// <summary>An attachment to add and the server-side name of its uploaded file.</summary>
    public class EntityDocumentationFullFileNamePair
    {
        /// <summary>Gets or sets the attachment.</summary>
        public EntityDocumentation EntityDocumentation { get; set; }

        /// <summary>Gets or sets the server-side name of the uploaded file.</summary>
        public string FullFileName { get; set; }
    }

    /// <summary>Adds and removes attachments of an object.</summary>
    public class FullUpdateEntityAttachmentsInput
    {
        /// <summary>Gets or sets the object.</summary>
        public object Entity { get; set; }

        /// <summary>Gets or sets the attachments to add.</summary>
        public List<EntityDocumentationFullFileNamePair> AttachmentsToAdd { get; set; }

        /// <summary>Gets or sets the attachments to remove.</summary>
        public EntityDocumentationCollection AttachmentsToRemove { get; set; }

        /// <summary>Sends the call.</summary>
        public FullUpdateEntityAttachmentsOutput FullUpdateEntityAttachmentsSync()
        {
            AttachmentServer.FullUpdate((Entity)this.Entity, this.AttachmentsToAdd, this.AttachmentsToRemove);
            return new FullUpdateEntityAttachmentsOutput();
        }
    }

    /// <summary>Gets the attachments of an object.</summary>
    public class GetAttachmentsForEntityInput
    {
        /// <summary>Gets or sets the object.</summary>
        public object Entity { get; set; }

        /// <summary>Sends the call.</summary>
        public GetAttachmentsForEntityOutput GetAttachmentsForEntitySync()
        {
            return new GetAttachmentsForEntityOutput { Attachments = AttachmentServer.ForEntity((Entity)this.Entity) };
        }
    }
}
