/*
 * Tests EntityDocumentationScenario, which attaches local files to a referred Site, downloads them
 * under Utilities.SharePath and records each file's upload and download paths with their checksums
 * in EntityDocumentationExtended entries. Setup is optional: AddAttachment alone creates the
 * referred object, as the tests without Setup show. TearDown deletes every recorded local file,
 * removes the attachments and terminates the Site. A failed download or upload surfaces as an
 * AggregateException that wraps the underlying error, which shows the work runs as a task that is
 * waited on.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using TestScenarios.EntityDocumentation;
using TestScenarios.GenericServicesScenario;
using Torvonix.Foundation.BusinessObjects;
using Torvonix.Foundation.BusinessOrchestration.GenericServiceManagement.InputObjects;
using Torvonix.Foundation.Common.Base;

namespace TestScenarios.Tests
{
    [TestClass]
    public class EntityDocumentationScenarioTests
    {
        /// <summary>
        /// Writes the text to a GUID-named .txt file under the temp path and returns that path, so
        /// no two tests share a file.
        /// </summary>
        private static string NewFile(string text)
        {
            string path = Path.Combine(Path.GetTempPath(), Utilities.NewGuid() + ".txt");
            File.WriteAllText(path, text);
            return path;
        }

        [TestMethod]
        public void AddAttachmentUploadsAFileAndGetAttachmentDownloadsTheSameContent()
        {
            EntityDocumentationScenario scenario = new EntityDocumentationScenario();
            scenario.Setup();
            Assert.AreEqual(UniversalState.Active, scenario.ReferredObject.UniversalState);
            string file = NewFile("attached content");

            var attachment = scenario.AddAttachment(file);
            // GetAttachment fills LocalFilePathAndNameAfterDownload in the metadata, which the
            // following asserts read.
            scenario.GetAttachment(attachment.Id);

            Assert.AreEqual(Path.GetFileName(file), attachment.Filename);
            EntityDocumentationExtended metadata = scenario.GetAttachmentMetadata(attachment.Id);
            Assert.AreEqual(file, metadata.LocalFilePathAndNameBeforeUpload);
            StringAssert.StartsWith(metadata.LocalFilePathAndNameAfterDownload, Utilities.SharePath);
            Assert.AreEqual("attached content", File.ReadAllText(metadata.LocalFilePathAndNameAfterDownload));
            // Equal checksums show that the downloaded file is byte-identical to the uploaded one.
            Assert.AreEqual(metadata.LocalFilePathAndNameBeforeUploadChecksum, metadata.LocalFilePathAndNameAfterDownloadChecksum);
            // An unknown id returns null metadata, whereas downloading the same id throws.
            Assert.IsNull(scenario.GetAttachmentMetadata(-1));

            AggregateException error = Assert.ThrowsException<AggregateException>(() => scenario.GetAttachment(-1));
            Assert.IsInstanceOfType(error.InnerException, typeof(HttpRequestException));
            scenario.TearDown();
        }

        [TestMethod]
        public void GetAttachmentKeepsTheExtensionOfAQuotedFileName()
        {
            EntityDocumentationScenario scenario = new EntityDocumentationScenario();
            scenario.Setup();
            // The space in the file name is what this test relies on: the downloaded path must
            // still end in .csv.
            string file = Path.Combine(Path.GetTempPath(), Utilities.NewGuid() + " notes.csv");
            File.WriteAllText(file, "a;b");

            var attachment = scenario.AddAttachment(file);
            scenario.GetAttachment(attachment.Id);

            Assert.AreEqual(".csv", Path.GetExtension(scenario.GetAttachmentMetadata(attachment.Id).LocalFilePathAndNameAfterDownload));
            scenario.TearDown();
        }

        [TestMethod]
        public void AddAttachmentWithoutAFileUploadsTheSampleAndTearDownRemovesEverything()
        {
            EntityDocumentationScenario scenario = new EntityDocumentationScenario();
            string sample = Path.Combine(Utilities.SharePath, "A_Tale_of_Two_Cities_T.pdf");
            // The sample is deleted first so that AddAttachment with no argument has to write it
            // back to the share path.
            File.Delete(sample);

            var fromSample = scenario.AddAttachment();
            var fromFile = scenario.AddAttachment(NewFile("second"));
            scenario.GetAttachment(fromSample.Id);

            Assert.IsTrue(scenario.ReferredObject.Id > 0);
            Assert.AreEqual("A_Tale_of_Two_Cities_T.pdf", fromSample.Filename);
            // The downloaded sample has the same checksum as Utilities.ShareFileName, so the
            // sample is a copy of that file.
            Assert.AreEqual(Utilities.GenerateChecksumFromFile(Utilities.ShareFileName), scenario.GetAttachmentMetadata(fromSample.Id).LocalFilePathAndNameAfterDownloadChecksum);
            CollectionAssert.AreEquivalent(new[] { fromSample.Id, fromFile.Id }, scenario.ReferredObjectAttachments.Select(a => a.Attachment.Id).ToArray());
            string[] localFiles = scenario.ReferredObjectAttachments.SelectMany(a => new[] { a.LocalFilePathAndNameBeforeUpload, a.LocalFilePathAndNameAfterDownload }).Where(f => f != null).ToArray();
            // There are three non-null paths: two upload paths plus one download path, because
            // only the sample was downloaded.
            Assert.AreEqual(3, localFiles.Length);
            CollectionAssert.Contains(localFiles, sample);

            scenario.TearDown();

            Assert.IsFalse(localFiles.Any(File.Exists));
            // After TearDown the Site has no attachments left and is terminated.
            Assert.AreEqual(0, new GetAttachmentsForEntityInput { Entity = scenario.ReferredObject }.GetAttachmentsForEntitySync().Attachments.Count);
            Assert.AreEqual(UniversalState.Terminated, GenericGetsScenario.GetObjectById<Torvonix.Foundation.BusinessObjects.Site>(scenario.ReferredObject.Id).UniversalState);
        }

        [TestMethod]
        public void RefreshDropsAnAttachmentRemovedElsewhere()
        {
            EntityDocumentationScenario scenario = new EntityDocumentationScenario();
            var kept = scenario.AddAttachment(NewFile("kept"));
            var removed = scenario.AddAttachment(NewFile("removed"));
            // The attachment is removed straight through the service, bypassing the scenario, so
            // the scenario's list is out of date until Refresh runs.
            new FullUpdateEntityAttachmentsInput { Entity = scenario.ReferredObject, AttachmentsToRemove = new EntityDocumentationCollection { removed } }.FullUpdateEntityAttachmentsSync();

            scenario.Refresh();

            Assert.AreEqual(kept.Id, scenario.ReferredObjectAttachments.Single().Attachment.Id);
            // Refresh keeps the local upload path of the attachment that survives.
            Assert.IsNotNull(scenario.ReferredObjectAttachments.Single().LocalFilePathAndNameBeforeUpload);
            scenario.TearDown();
        }

        [TestMethod]
        public void UploadOfAMissingFileThrows()
        {
            // Upload is private, so it is reached by reflection; it returns a Task<string>, and
            // the missing-file error only appears when Result is read.
            MethodInfo upload = typeof(EntityDocumentationScenario).GetMethod("Upload", BindingFlags.NonPublic | BindingFlags.Instance);
            Task<string> task = (Task<string>)upload.Invoke(new EntityDocumentationScenario(), new object[] { Path.Combine(Path.GetTempPath(), Utilities.NewGuid()) });

            AggregateException error = Assert.ThrowsException<AggregateException>(() => task.Result);
            Assert.IsInstanceOfType(error.InnerException, typeof(FileNotFoundException));
        }

        [TestMethod]
        public void ExtendedChecksumsFollowTheirPathsAndAMissingFileMatchesNothing()
        {
            string file = NewFile("checksum");
            string missing = Path.Combine(Path.GetTempPath(), Utilities.NewGuid());
            // The checksum properties are computed from the paths, so they can be checked without
            // any upload or download.
            EntityDocumentationExtended extended = new EntityDocumentationExtended { LocalFilePathAndNameBeforeUpload = file, LocalFilePathAndNameAfterDownload = missing };
            EntityDocumentationExtended other = new EntityDocumentationExtended { LocalFilePathAndNameBeforeUpload = missing };

            Assert.AreEqual(Utilities.GenerateChecksumFromFile(file), extended.LocalFilePathAndNameBeforeUploadChecksum);
            // Two missing files do not produce equal checksums, so a missing file never matches
            // another checksum.
            Assert.AreNotEqual(extended.LocalFilePathAndNameAfterDownloadChecksum, other.LocalFilePathAndNameBeforeUploadChecksum);
            Assert.AreNotEqual(extended.LocalFilePathAndNameBeforeUploadChecksum, extended.LocalFilePathAndNameAfterDownloadChecksum);
            File.Delete(file);
        }
    }
}
