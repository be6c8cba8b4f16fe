// Stand-in for the platform's server: documents, versions kept with the content of their files.
namespace Torvonix.Foundation.Server
{
    using System;
    using System.IO;
    using System.Linq;
    using Torvonix.Foundation.BusinessObjects;
    using Torvonix.Foundation.BusinessOrchestration;

    /// <summary>
    /// The document services. The content of a version is a stored file named by its unique id, belonging to the version.
    /// </summary>
    internal static class DocumentServer
    {
        /// <summary>
        /// Creates the next version of a document in its change set, with the content of the file and a URL ending in <c>uid=</c> and the content's unique id.
        /// </summary>
        internal static Document CreateVersion(Document document, string fullFileName, string approvalRole)
        {
            byte[] content = File.ReadAllBytes(fullFileName);
            lock (Store.Gate)
            {
                string uniqueId = Guid.NewGuid().ToString("N");
                document = Store.Copy(document);
                document.URL = string.Format("{0}?uid={1}", document.Filename, uniqueId);
                document = ChangeSetServer.CreateVersion(document, false, approvalRole);
                Store.Insert(new StoredFile { FullFileName = uniqueId, Content = content, EntityId = document.Id });
                return document;
            }
        }

        /// <summary>
        /// Updates a document as the generic full update does, and replaces its content with the file's when one is given.
        /// </summary>
        internal static Document FullUpdate(Document document, FullUpdateParameters parameters, string fullFileName)
        {
            byte[] content = fullFileName == null ? null : File.ReadAllBytes(fullFileName);
            lock (Store.Gate)
            {
                document = GenericServer.FullUpdate(document, parameters);
                if (content != null)
                {
                    StoredFile file = Content(f => f.EntityId == document.Id, document.Id);
                    file.Content = content;
                    Store.Save(file);
                }

                return document;
            }
        }

        /// <summary>
        /// Writes the content of that unique id into the directory, under the file name of its document.
        /// </summary>
        internal static void CopyContent(string uniqueId, string targetDirectory)
        {
            StoredFile file = Content(f => f.FullFileName == uniqueId, uniqueId);
            File.WriteAllBytes(Path.Combine(targetDirectory, Store.Get<Document>(file.EntityId).Filename), file.Content);
        }

        /// <summary>
        /// The document content that passes the test; a fault when there is none.
        /// </summary>
        private static StoredFile Content(Func<StoredFile, bool> test, object key)
        {
            StoredFile file = Store.All<StoredFile>().FirstOrDefault(f => f.Attachment == null && f.EntityId > 0 && test(f));
            if (file == null)
            {
                throw Store.NotFound("Document content", key);
            }

            return file;
        }
    }
}
