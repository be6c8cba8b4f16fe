// Stand-in for the platform's SDK: multimedia, such as pictures, kept with their content.
namespace Torvonix.Foundation.BusinessObjects
{
    /// <summary>
    /// The kind of a multimedia item.
    /// </summary>
    public enum MultimediaType
    {
        /// <summary>A picture.</summary>
        Picture
    }

    /// <summary>
    /// A multimedia item: a file's content, in a folder or none.
    /// </summary>
    public class Multimedia : Entity
    {
        /// <summary>Gets or sets the kind.</summary>
        public MultimediaType Type { get; set; }

        /// <summary>Gets or sets the scope.</summary>
        public string Scope { get; set; }

        /// <summary>Gets or sets the content.</summary>
        public byte[] Content { get; set; }

        /// <summary>Gets or sets the size of the content in bytes.</summary>
        public long FileSize { get; set; }

        /// <summary>Gets or sets the file extension.</summary>
        public string Extension { get; set; }

        /// <summary>Gets or sets the folder.</summary>
        public Folder Folder { get; set; }
    }
}
