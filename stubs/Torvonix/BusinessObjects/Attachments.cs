// Stand-in for the platform's SDK: the attachments (documentation files) of an object.
namespace Torvonix.Foundation.BusinessObjects
{
    using System.Collections.ObjectModel;

    /// <summary>
    /// Where the content of an attachment is kept.
    /// </summary>
    public enum ContentStorageType
    {
    }

    /// <summary>
    /// A file attached to an object.
    /// </summary>
    public class EntityDocumentation : Entity
    {
        /// <summary>Gets or sets the file name.</summary>
        public string Filename { get; set; }

        /// <summary>Gets or sets where the content is kept.</summary>
        public ContentStorageType StorageType { get; set; }
    }

    /// <summary>
    /// A collection of attachments.
    /// </summary>
    public class EntityDocumentationCollection : Collection<EntityDocumentation>
    {
    }
}
