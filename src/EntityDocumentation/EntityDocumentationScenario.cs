/*
 * Drives an end-to-end attachment test against a Site: it creates the Site, uploads a local file
 * over HTTP, links the upload to the Site, downloads it again, and finally removes the attachments
 * and terminates the Site. ReferredObject and ReferredObjectAttachments are the shared state, and
 * the collection wraps each server attachment in an EntityDocumentationExtended so local paths and
 * checksums survive refreshes. The expected order is Setup, AddAttachment, GetAttachment with the
 * returned record's id, then TearDown; AddAttachment also creates the Site if Setup was skipped.
 * The public methods block on the HTTP tasks with Result.
 */
namespace TestScenarios.EntityDocumentation
{
    #region Namespaces

    #region System

    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Net;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.IO;
    using System.Threading;
    using System.Threading.Tasks;

    #endregion

    #region TestScenarios

    using TestScenarios.Infrastructure;
    using TestScenarios.GenericServicesScenario;

    #endregion

    #region Torvonix.Foundation

    using Torvonix.Foundation.BusinessObjects;
    using Torvonix.Foundation.BusinessOrchestration.EntityTypeManagement.InputObjects;
    using Torvonix.Foundation.BusinessOrchestration.GenericServiceManagement.InputObjects;

    #endregion
    #endregion

    public class EntityDocumentationScenario
    {
        #region Scenario

        public Site ReferredObject { get; set; }
        /// <summary>
        /// Kept in step with the server by RefreshReferredObjectAttachments, which updates entries
        /// in place rather than replacing them, so local metadata set on an entry stays with the
        /// same attachment id.
        /// </summary>
        public Collection<EntityDocumentationExtended> ReferredObjectAttachments { get; set; }

        public EntityDocumentationScenario()
        {
            ReferredObjectAttachments = new Collection<EntityDocumentationExtended>();
        }

        #endregion

        #region Default(s)

        #region String(s)

        private static string defaultTemporaryPath = Utilities.SharePath;
        private static string defaultFileName = "A_Tale_of_Two_Cities_T.pdf";
        private static string defaultFileDownloadUrl = Utilities.ShareFileName;
        /// <summary>
        /// Fallback source file for AddAttachment when no usable path is given; it is fetched from
        /// defaultFileDownloadUrl into the share path on first use and reused afterwards.
        /// </summary>
        private static string defaultTemporaryFilePathAndName = Path.Combine(defaultTemporaryPath, defaultFileName);

        #endregion

        #region Action(s)

        private static string uploadRequestUri = "api/GenericService/UploadAttachment";
        private static string downloadRequestUri = "api/GenericService/DownloadAttachment";

        #region Upload

        /// <summary>
        /// Posts the file's bytes as a single multipart part carrying the file's own name and
        /// returns the response body as a string, which AddAttachment passes on unchanged as the
        /// attachment's full file name. Any status other than 200 OK throws, other success codes
        /// included.
        /// </summary>
        private async Task<string> Upload(string localFilePathAndName)
        {
            if (string.IsNullOrWhiteSpace(localFilePathAndName))
            {
                throw new ArgumentNullException("LocalFilePathAndName");
            }

            if (!File.Exists(localFilePathAndName))
            {
                throw new FileNotFoundException();
            }

            var client = new TestHttpClient().GetHttpClientInstance();
            using (var content = new MultipartFormDataContent())
            {
                var fileContent = new ByteArrayContent(File.ReadAllBytes(localFilePathAndName));
                fileContent.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data")
                {
                    FileName = Path.GetFileName(localFilePathAndName)
                };
                content.Add(fileContent);
                var response = await client.PostAsync(uploadRequestUri, content);
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    throw new HttpRequestException(string.Format("An error has occurred while uploading the attachment: {0}", response.StatusCode.ToString()));
                }
                return await response.Content.ReadAsStringAsync();
            }
        }

        #endregion

        #region Download

        /// <summary>
        /// Requests the attachment by sending its id as the form field attachment-id, then writes
        /// the response body to disk and returns the path written. An existing file at
        /// localFilePathAndName is overwritten; otherwise a new file is created in the share path.
        /// </summary>
        private async Task<string> Download(long attachmentId, string localFilePathAndName)
        {
            var client = new TestHttpClient().GetHttpClientInstance();
            using (var content = new MultipartFormDataContent())
            {
                content.Add(new StringContent(Convert.ToString(attachmentId)), "attachment-id");                
                var response = client.PostAsync(downloadRequestUri, content).Result;
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    throw new HttpRequestException(string.Format("An error has occurred while downloading the attachment: {0}", response.StatusCode.ToString()));
                }
                // The header value may be quoted, so quotes are trimmed; for "report.pdf" this
                // gives report.pdf and, on the next line, the extension .pdf.
                var fileName = response.Content.Headers.ContentDisposition.FileName?.Trim('"');
                var fileExtension = !string.IsNullOrWhiteSpace(fileName) ? Path.GetExtension(fileName) : string.Empty;
                var filePathAndName = Path.Combine(defaultTemporaryPath, fileName);
                var result = string.Empty;
                if (!string.IsNullOrWhiteSpace(localFilePathAndName) && File.Exists(localFilePathAndName))
                {
                    result = localFilePathAndName;
                }
                else if (!string.IsNullOrWhiteSpace(filePathAndName) || File.Exists(filePathAndName))
                {
                    // Without a requested path, this branch runs whenever the header gave a
                    // non-blank name, so the saved file gets a fresh GUID name in the share path
                    // and keeps only the extension. A repeated run then cannot overwrite an
                    // earlier download or the upload source.
                    result = Path.Combine(defaultTemporaryPath, Guid.NewGuid().ToString());
                    if (!string.IsNullOrWhiteSpace(fileExtension))
                    {
                        result += fileExtension;
                    }
                }
                Stream stream = await response.Content.ReadAsStreamAsync();
                using (FileStream fileStream = File.Create(result))
                {
                    // Copies from the start of the body stream into the chosen file; the file
                    // stream is closed before the path is returned, so callers can read or
                    // checksum it straight away.
                    stream.Seek(0, SeekOrigin.Begin);
                    stream.CopyTo(fileStream);
                }
                return result;
            }
        }

        #endregion

        #endregion

        #endregion

        /// <summary>
        /// Creates the Site only once. The name gets a unique key suffix so repeated runs do not
        /// collide, and the stored object is replaced by what the server returns so that it carries
        /// the assigned Id.
        /// </summary>
        private void CreateDefaultReferredObject()
        {
            if (ReferredObject == null)
            {
                ReferredObject = new Site();
                ReferredObject.Name = string.Concat("Z_Site_", Utilities.GetUniqueKey());

                ReferredObject = new CreateObjectInput() { Object = ReferredObject }.CreateObjectSync().Object as Site;
            }
        }

        private void RefreshReferredObject()
        {
            if (ReferredObject != null)
            {
                // Reloads the Site by Id so later attachment queries and the termination work with
                // the server's current version.
                ReferredObject = GenericGetsScenario.GetObjectById<Site>(ReferredObject.Id);
            }
        }

        /// <summary>
        /// Merges the server's attachment list into the local collection in three steps: add
        /// wrappers for ids not seen before, replace the Attachment record on known ids, then drop
        /// wrappers whose id the server no longer lists. With no Site, or no attachments on the
        /// server, the local collection is emptied instead, which also discards any local path
        /// metadata.
        /// </summary>
        private void RefreshReferredObjectAttachments()
        {
            if (ReferredObjectAttachments == null)
            {
                ReferredObjectAttachments = new Collection<EntityDocumentationExtended>();
            }
            if (ReferredObject == null)
            {
                ReferredObjectAttachments.Clear();
                return;
            }

            var ReferredObjectAttachmentsAPI = new GetAttachmentsForEntityInput() { Entity = ReferredObject }.GetAttachmentsForEntitySync().Attachments;
            if (ReferredObjectAttachmentsAPI == null || !ReferredObjectAttachmentsAPI.Any())
            {
                ReferredObjectAttachments.Clear();
                return;
            }

            foreach (EntityDocumentation ReferredObjectAttachmentAPI in ReferredObjectAttachmentsAPI)
            {
                EntityDocumentationExtended ReferredObjectAttachment = GetAttachmentMetadata(ReferredObjectAttachmentAPI.Id);
                if (ReferredObjectAttachment == null)
                {
                    ReferredObjectAttachments.Add(new EntityDocumentationExtended() { Attachment = ReferredObjectAttachmentAPI });
                }
                else
                {
                    ReferredObjectAttachment.Attachment = ReferredObjectAttachmentAPI;
                }
            }

            // Walks backwards so removing an entry does not shift the indexes still to be visited;
            // wrappers without an Attachment are left in place.
            for (int ReferredObjectAttachmentIndex = ReferredObjectAttachments.Count - 1; ReferredObjectAttachmentIndex >= 0; ReferredObjectAttachmentIndex--)
            {
                var ReferredObjectAttachment = ReferredObjectAttachments.ElementAt(ReferredObjectAttachmentIndex);
                if (ReferredObjectAttachment.Attachment == null)
                {
                    continue;
                }
                var ReferredObjectAttachmentAPI = ReferredObjectAttachmentsAPI.Where(q => q.Id == ReferredObjectAttachment.Attachment.Id).FirstOrDefault();
                if (ReferredObjectAttachmentAPI == null)
                {
                    ReferredObjectAttachments.Remove(ReferredObjectAttachment);
                }
            }
        }

        public EntityDocumentationExtended GetAttachmentMetadata(long attachmentId)
        {
            if (ReferredObjectAttachments == null)
            {
                ReferredObjectAttachments = new Collection<EntityDocumentationExtended>();
            }

            // Returns the first wrapper with this id, or null if there is none; an empty
            // collection is created first so the lookup never runs on a null list.
            return ReferredObjectAttachments.Where(q => q.Attachment != null && q.Attachment.Id == attachmentId).FirstOrDefault();
        }

        /// <summary>
        /// Uploads a file and attaches it to the Site in one call, returning the server's record
        /// for the new attachment, or null if none is found afterwards.
        /// </summary>
        public EntityDocumentation AddAttachment(string localFilePathAndName = null)
        {
            var LocalFilePathAndName = localFilePathAndName;
            // A blank or missing path switches to the default file, so AddAttachment() and
            // AddAttachment("nope.pdf") both upload the shared default document.
            if (string.IsNullOrWhiteSpace(LocalFilePathAndName) || !File.Exists(LocalFilePathAndName))
            {
                LocalFilePathAndName = defaultTemporaryFilePathAndName;
                // Downloads again, pausing 500 ms between attempts, until the file appears on
                // disk; an exception from the download ends the loop and propagates.
                while (!File.Exists(LocalFilePathAndName))
                {
                    using (var myWebClient = new WebClient())
                    {
                        myWebClient.DownloadFile(defaultFileDownloadUrl, LocalFilePathAndName);
                    }
                    Thread.Sleep(500);
                }
            }
            // The upload happens before the Site is ensured, so when no Site exists yet, a failed
            // upload creates none.
            var RemoteFilePathAndName = Upload(LocalFilePathAndName).Result;

            if (ReferredObject == null)
            {
                CreateDefaultReferredObject();
            }

            var AttachmentsToAdd = new List<EntityDocumentationFullFileNamePair>();
            AttachmentsToAdd.Add(new EntityDocumentationFullFileNamePair()
            {
                EntityDocumentation = new EntityDocumentation()
                {
                    Filename = Path.GetFileName(LocalFilePathAndName),
                    StorageType = default(ContentStorageType)
                },
                FullFileName = RemoteFilePathAndName
            });
            var AttachementsToRemove = new EntityDocumentationCollection();

            // Sends the single new attachment together with an empty removal collection.
            new FullUpdateEntityAttachmentsInput()
            {
                Entity = ReferredObject,
                AttachmentsToAdd = AttachmentsToAdd,
                AttachmentsToRemove = AttachementsToRemove
            }.FullUpdateEntityAttachmentsSync();

            RefreshReferredObjectAttachments();

            // The attachment with the latest CreatedOn is taken to be the one just added; setting
            // its local path computes the pre-upload checksum.
            var ReferredObjectAttachment = ReferredObjectAttachments.Where(q => q.Attachment != null).OrderByDescending(q => q.Attachment.CreatedOn).FirstOrDefault();
            if (ReferredObjectAttachment != null)
            {
                ReferredObjectAttachment.LocalFilePathAndNameBeforeUpload = LocalFilePathAndName;
                ReferredObjectAttachment.RemoteFilePathAndName = RemoteFilePathAndName;
            }

            return ReferredObjectAttachment != null ? ReferredObjectAttachment.Attachment : null;
        }

        public EntityDocumentation GetAttachment(long attachmentId, string localFilePathAndName = null)
        {
            // Download runs before the lookup, so the file is written even when the id is not in
            // the local collection. In that case the path is not recorded and null is returned, so
            // call AddAttachment or Refresh first for the metadata to exist.
            var LocalFilePathAndName = Download(attachmentId, localFilePathAndName).Result;

            var ReferredObjectAttachment = GetAttachmentMetadata(attachmentId);
            if (ReferredObjectAttachment != null)
            {
                // Setting this computes the post-download checksum, to be compared with the
                // pre-upload one.
                ReferredObjectAttachment.LocalFilePathAndNameAfterDownload = LocalFilePathAndName;
            }

            return ReferredObjectAttachment != null ? ReferredObjectAttachment.Attachment : null;
        }

        #region Scenario(s)

        #region Setup

        public void Setup()
        {
            CreateDefaultReferredObject();
        }

        #endregion

        #region Refresh

        public void Refresh()
        {
            RefreshReferredObject();
            RefreshReferredObjectAttachments();
        }

        #endregion

        #region TearDown

        public void TearDown()
        {
            if (ReferredObject == null)
            {
                return;
            }

            // Refreshes first so the removal below uses the server's current attachment list and
            // records.
            Refresh();

            // Deletes both local copies of each attachment, including a caller-supplied source
            // file and the shared default file. Delete failures are ignored so cleanup continues.
            foreach (EntityDocumentationExtended ReferredObjectAttachment in ReferredObjectAttachments)
            {
                try
                {
                    if (!string.IsNullOrWhiteSpace(ReferredObjectAttachment.LocalFilePathAndNameBeforeUpload) && File.Exists(ReferredObjectAttachment.LocalFilePathAndNameBeforeUpload))
                    {
                        File.Delete(ReferredObjectAttachment.LocalFilePathAndNameBeforeUpload);
                    }
                }
                catch (Exception){}
                try
                {
                    if (!string.IsNullOrWhiteSpace(ReferredObjectAttachment.LocalFilePathAndNameAfterDownload) && File.Exists(ReferredObjectAttachment.LocalFilePathAndNameAfterDownload))
                    {
                        File.Delete(ReferredObjectAttachment.LocalFilePathAndNameAfterDownload);
                    }
                }
                catch (Exception) { }
            }

            var AttachementsToRemove = new EntityDocumentationCollection();

            foreach (EntityDocumentationExtended ReferredObjectAttachment in ReferredObjectAttachments)
            {
                AttachementsToRemove.Add(ReferredObjectAttachment.Attachment);
            }

            // Removes every tracked attachment from the Site before terminating it.
            if (AttachementsToRemove.Any())
            {
                new FullUpdateEntityAttachmentsInput()
                {
                    Entity = ReferredObject,
                    AttachmentsToAdd = new List<EntityDocumentationFullFileNamePair>(),
                    AttachmentsToRemove = AttachementsToRemove
                }.FullUpdateEntityAttachmentsSync();
            }

            // Terminates the Site last, after its attachments are removed; ReferredObject still
            // holds the reference afterwards.
            new TerminateObjectInput() { Object = ReferredObject }.TerminateObjectSync();
        }

        #endregion

        #endregion

    }
}
