// Stand-in for the platform's SDK: the document service calls, handed to the in-process server.
namespace Torvonix.Foundation.BusinessOrchestration
{
    using Torvonix.Foundation.BusinessObjects;

    /// <summary>The answer of CreateDocumentVersion.</summary>
    public class CreateDocumentVersionOutput
    {
        /// <summary>Gets or sets the created version.</summary>
        public Document Document { get; set; }
    }

    /// <summary>The answer of FullUpdateDocument.</summary>
    public class FullUpdateDocumentOutput
    {
        /// <summary>Gets or sets the updated document.</summary>
        public Document Document { get; set; }
    }

    /// <summary>The answer of GetDocumentContentCopy.</summary>
    public class GetDocumentContentCopyOutput
    {
    }
}

namespace Torvonix.Foundation.BusinessOrchestration.DocumentManagement.InputObjects
{
    using Torvonix.Foundation.BusinessObjects;
    using Torvonix.Foundation.Server;

    /// <summary>Creates the next version of a document with the content of a file.</summary>
    public class CreateDocumentVersionInput
    {
        /// <summary>Gets or sets the document.</summary>
        public Document Document { get; set; }

        /// <summary>Gets or sets the path of the file whose content the version keeps.</summary>
        public string FullFileName { get; set; }

        /// <summary>Gets or sets the name of the role that approves the change set of the version; none leaves the change set's role.</summary>
        public string ChangeSetItemApprovalRole { get; set; }

        /// <summary>Sends the call.</summary>
        public CreateDocumentVersionOutput CreateDocumentVersionSync()
        {
            return new CreateDocumentVersionOutput { Document = DocumentServer.CreateVersion(this.Document, this.FullFileName, this.ChangeSetItemApprovalRole) };
        }
    }

    /// <summary>Updates a document, its attributes, relations and state models, and its content when a file is given.</summary>
    public class FullUpdateDocumentInput
    {
        /// <summary>Gets or sets the document.</summary>
        public Document Document { get; set; }

        /// <summary>Gets or sets the attribute, relation and state model changes.</summary>
        public FullUpdateParameters FullUpdateParameters { get; set; }

        /// <summary>Gets or sets the path of the file whose content replaces the stored one; none keeps it.</summary>
        public string FullFileName { get; set; }

        /// <summary>Sends the call.</summary>
        public FullUpdateDocumentOutput FullUpdateDocumentSync()
        {
            return new FullUpdateDocumentOutput { Document = DocumentServer.FullUpdate(this.Document, this.FullUpdateParameters, this.FullFileName) };
        }
    }

    /// <summary>Writes the content of a document into a directory.</summary>
    public class GetDocumentContentCopyInput
    {
        /// <summary>Gets or sets the unique id of the content.</summary>
        public string UniqueId { get; set; }

        /// <summary>Gets or sets the directory to write the file into.</summary>
        public string TargetDirectory { get; set; }

        /// <summary>Sends the call.</summary>
        public GetDocumentContentCopyOutput GetDocumentContentCopySync()
        {
            DocumentServer.CopyContent(this.UniqueId, this.TargetDirectory);
            return new GetDocumentContentCopyOutput();
        }
    }
}
