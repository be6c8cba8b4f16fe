/*
 * Pairs a stored attachment record with the local file it was uploaded from, the local file it was
 * downloaded to, and the remote name the upload returned. Setting either local path at once
 * computes and caches a checksum of that file through Utilities. Comparing the two checksum
 * properties then tells whether the downloaded bytes match the uploaded ones. Checksums are fixed
 * when the path is assigned, so later changes to the file on disk only show after the path is set
 * again.
 */
namespace TestScenarios.EntityDocumentation
{
    #region Namespaces

    #region System

    using System;
    using System.IO;

    #endregion

    #region Torvonix.Foundation

    using Torvonix.Foundation.BusinessObjects;

    #endregion

    #endregion

    public class EntityDocumentationExtended
    {

        public EntityDocumentation Attachment { get; set; }
        
        private string _LocalFilePathAndNameBeforeUpload;
        public string LocalFilePathAndNameBeforeUpload
        {
            get
            {
                return _LocalFilePathAndNameBeforeUpload;
            }
            set
            {
                _LocalFilePathAndNameBeforeUpload = value;
                // Recomputed on every assignment, including null, which falls back to a random
                // checksum rather than throwing.
                _LocalFilePathAndNameBeforeUploadChecksum = GenerateChecksumFromFile(_LocalFilePathAndNameBeforeUpload);
            }
        }
        private string _LocalFilePathAndNameBeforeUploadChecksum;
        public string LocalFilePathAndNameBeforeUploadChecksum
        {
            get
            {
                return _LocalFilePathAndNameBeforeUploadChecksum;
            }
            set
            {
                _LocalFilePathAndNameBeforeUploadChecksum = value;
            }
        }

        private string _LocalFilePathAndNameAfterDownload;
        public string LocalFilePathAndNameAfterDownload
        {
            get
            {
                return _LocalFilePathAndNameAfterDownload;
            }
            set
            {
                _LocalFilePathAndNameAfterDownload = value;
                _LocalFilePathAndNameAfterDownloadChecksum = GenerateChecksumFromFile(_LocalFilePathAndNameAfterDownload);
            }
        }
        private string _LocalFilePathAndNameAfterDownloadChecksum;
        public string LocalFilePathAndNameAfterDownloadChecksum
        {
            get
            {
                return _LocalFilePathAndNameAfterDownloadChecksum;
            }
            set
            {
                _LocalFilePathAndNameAfterDownloadChecksum = value;
            }
        }

        public string RemoteFilePathAndName { get; set; }

        /// <summary>
        /// Returns the checksum of the file. When the path is blank or no file exists there, it
        /// returns the checksum of a fresh GUID string instead, so a missing file gets a value that
        /// practically never equals another checksum and a before/after comparison fails rather
        /// than matching two empty values.
        /// </summary>
        private string GenerateChecksumFromFile(string filePathAndName)
        {
            if (string.IsNullOrWhiteSpace(filePathAndName) || !File.Exists(filePathAndName))
            {
                return Utilities.GenerateChecksumFromString(Guid.NewGuid().ToString().Replace("_", string.Empty));
            }
            else
            {
                return Utilities.GenerateChecksumFromFile(filePathAndName);
            }
        }

    }
}
