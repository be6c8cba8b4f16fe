// Stand-in for the platform's server: the files uploaded over its HTTP API and the attachments of objects.
namespace Torvonix.Foundation.Server
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.ServiceModel;
    using System.Threading;
    using System.Threading.Tasks;
    using Torvonix.Foundation.BusinessObjects;
    using Torvonix.Foundation.BusinessOrchestration.GenericServiceManagement.InputObjects;

    /// <summary>
    /// An uploaded file under its server-side name; once attached, also the attachment and the Id of the object it belongs to.
    /// </summary>
    internal class StoredFile : Torvonix.Foundation.Common.Base.CoreBase
    {
        /// <summary>Gets or sets the server-side name.</summary>
        public string FullFileName { get; set; }

        /// <summary>Gets or sets the content.</summary>
        public byte[] Content { get; set; }

        /// <summary>Gets or sets the attachment, once attached; it has the Id of this file.</summary>
        public EntityDocumentation Attachment { get; set; }

        /// <summary>Gets or sets the Id of the object it is attached to.</summary>
        public long EntityId { get; set; }
    }

    /// <summary>
    /// The attachment services.
    /// </summary>
    internal static class AttachmentServer
    {
        /// <summary>
        /// Keeps an uploaded file and returns its server-side name.
        /// </summary>
        internal static string Upload(string fileName, byte[] content)
        {
            return Store.Insert(new StoredFile { FullFileName = Guid.NewGuid().ToString("N") + "_" + fileName, Content = content }).FullFileName;
        }

        /// <summary>
        /// The attached file of that attachment Id; a fault when there is none.
        /// </summary>
        internal static StoredFile Download(long attachmentId)
        {
            StoredFile file = Store.Get<StoredFile>(attachmentId);
            if (file.Attachment == null)
            {
                throw Store.NotFound("EntityDocumentation", attachmentId);
            }

            return file;
        }

        /// <summary>
        /// Removes attachments of an object, then attaches uploaded files to it, each found by its server-side name.
        /// </summary>
        internal static void FullUpdate(Entity entity, IEnumerable<EntityDocumentationFullFileNamePair> toAdd, IEnumerable<EntityDocumentation> toRemove)
        {
            lock (Store.Gate)
            {
                Store.Get(entity.GetType(), entity.Id);
                foreach (EntityDocumentation attachment in toRemove ?? new EntityDocumentation[0])
                {
                    Store.Remove(typeof(StoredFile), Download(attachment.Id).Id);
                }

                foreach (EntityDocumentationFullFileNamePair pair in toAdd ?? new List<EntityDocumentationFullFileNamePair>())
                {
                    StoredFile file = Store.All<StoredFile>().FirstOrDefault(f => f.Attachment == null && f.FullFileName == pair.FullFileName);
                    if (file == null)
                    {
                        throw Store.NotFound("uploaded file", pair.FullFileName);
                    }

                    file.Attachment = Store.Copy(pair.EntityDocumentation);
                    file.Attachment.Id = file.Id;
                    file.Attachment.CreatedBy = file.Attachment.ModifiedBy = Store.CurrentUser;
                    file.Attachment.CreatedOn = file.Attachment.ModifiedOn = DateTime.Now;
                    file.EntityId = entity.Id;
                    Store.Save(file);
                }
            }
        }

        /// <summary>
        /// The attachments of an object.
        /// </summary>
        internal static EntityDocumentationCollection ForEntity(Entity entity)
        {
            EntityDocumentationCollection attachments = new EntityDocumentationCollection();
            foreach (StoredFile file in Store.All<StoredFile>().Where(f => f.Attachment != null && f.EntityId == entity.Id))
            {
                attachments.Add(file.Attachment);
            }

            return attachments;
        }
    }

    /// <summary>
    /// The platform's HTTP API, answered in-process: a multipart upload of a file, and the download of an attachment by the form field <c>attachment-id</c>.
    /// </summary>
    internal class HttpApiServer : HttpMessageHandler
    {
        /// <summary>
        /// Answers a request: OK with the result, NotFound for an unknown address or a look-up that finds nothing, BadRequest for a malformed request.
        /// </summary>
        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            HttpResponseMessage response = new HttpResponseMessage(HttpStatusCode.OK);
            try
            {
                MultipartContent parts = request.Content as MultipartContent;
                switch (request.Method == HttpMethod.Post && parts != null ? request.RequestUri.AbsolutePath : null)
                {
                    case "/api/GenericService/UploadAttachment":
                        HttpContent file = parts.First(p => !string.IsNullOrEmpty(p.Headers.ContentDisposition?.FileName));
                        response.Content = new StringContent(AttachmentServer.Upload(file.Headers.ContentDisposition.FileName.Trim('"'), file.ReadAsByteArrayAsync().Result));
                        break;
                    case "/api/GenericService/DownloadAttachment":
                        HttpContent idPart = parts.First(p => p.Headers.ContentDisposition?.Name?.Trim('"') == "attachment-id");
                        StoredFile stored = AttachmentServer.Download(long.Parse(idPart.ReadAsStringAsync().Result));
                        response.Content = new ByteArrayContent(stored.Content);
                        response.Content.Headers.ContentDisposition = new ContentDispositionHeaderValue("attachment") { FileName = stored.Attachment.Filename };
                        break;
                    default:
                        response.StatusCode = HttpStatusCode.NotFound;
                        break;
                }
            }
            catch (Exception exception)
            {
                response.StatusCode = exception is FaultException ? HttpStatusCode.NotFound : HttpStatusCode.BadRequest;
                response.Content = new StringContent(exception.Message);
            }

            return Task.FromResult(response);
        }
    }
}
