// Stand-in for the platform's SDK: documents, versioned files kept in folders.
namespace Torvonix.Foundation.BusinessObjects
{
    using System;

    /// <summary>
    /// A document: a version of a file, in a folder; its content is kept by the server under the unique id that its URL ends in.
    /// </summary>
    public class Document : EntityVersion
    {
        /// <summary>Gets or sets the type.</summary>
        public string Type { get; set; }

        /// <summary>Gets or sets the keywords.</summary>
        public string Keywords { get; set; }

        /// <summary>Gets or sets the group, a value of the DocumentGroup lookup table.</summary>
        public string DocumentGroup { get; set; }

        /// <summary>Gets or sets when the document was written.</summary>
        public DateTime CreationDate { get; set; }

        /// <summary>Gets or sets the file name.</summary>
        public string Filename { get; set; }

        /// <summary>Gets or sets the folder.</summary>
        public Folder Folder { get; set; }

        /// <summary>Gets or sets the address of the content, ending in <c>uid=</c> and its unique id.</summary>
        public string URL { get; set; }
    }
}
