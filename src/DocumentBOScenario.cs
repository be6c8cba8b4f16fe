/*
 * Creates a test document version backed by a local PDF file and removes both again.
 * GetDefaultObject sets up a folder, names the file after that folder's Id, downloads the shared
 * source file until it exists and copies it to that name. Setup then makes sure the document's
 * file exists, chooses a change set, creates the version from the file and, depending on the base
 * class flags, makes it effective or active. TearDown deletes the local file, runs the base
 * teardown and then tears down the folder; two helpers update the document or fetch a copy of its
 * content.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Net;
using System.Threading;
using Torvonix.Foundation.BusinessObjects;
using Torvonix.Foundation.BusinessOrchestration;
using Torvonix.Foundation.BusinessOrchestration.DocumentManagement.InputObjects;
using TestScenarios.ChangeSetScenario;
using TestScenarios.Folder;
using TestScenarios.Others;

namespace TestScenarios
{
    /// <summary>Class that represents a document scenario</summary>
    public class DocumentBOScenario : BaseVersionScenario<Document>
    {
        /// <summary>
        /// Created by GetDefaultObject and torn down in TearDown; it stays null when Setup receives
        /// a ready Entity, and the folder teardown is then skipped.
        /// </summary>
        private FolderBOScenario folderScenario = null;
        private string fileNameOriginal = "A_Tale_of_Two_Cities_T_Original.pdf";
        /// <summary>
        /// Per-document file name, e.g. folder Id 42 gives A_Tale_of_Two_Cities_T_42.pdf, so
        /// documents in different folders use different files.
        /// </summary>
        private string fileNameFormat = "A_Tale_of_Two_Cities_T_{0}.pdf";
        
        /// <summary>The path where the document files are kept</summary>
        public string RunningPath = Utilities.SharePath;
        
        /// <summary>Initializes a new instance of <see cref="DocumentBOScenario"/></summary>
        public DocumentBOScenario() : base()
        {
            // Each new scenario registers the document groups, including "Epics", which the
            // default document uses.
            InsertDocumentGroupValues();
        }

        /// <summary>Insert look up values</summary>
        private void InsertDocumentGroupValues()
        {
            LookupTableScenario.AddLookupTableValues("DocumentGroup",
                new string[]
                {
                    "Epics",
                    "Romances",
                    "Tecnical",
                    "Horror"
                });
        }

        /// <inheritdoc />
        public override Document GetDefaultObject()
        {
            this.folderScenario = new FolderBOScenario();
            this.folderScenario.Setup();
            // Full path of the per-folder copy. The same name goes into Filename below, which
            // Setup and TearDown combine with RunningPath.
            string fileNameToSave = Path.Combine(this.RunningPath, string.Format(fileNameFormat, this.folderScenario.Folder.Id));

            Document doc = new Document()
            {
                Name = $"Z_Automatic_Created_Test_Document_{Utilities.GetUniqueKey()}",
                Type = "Generic",
                Keywords = "Epic, Charles, French",
                DocumentGroup = "Epics",
                CreationDate = new DateTime(1859, 4, 30),
                Description = "The novel depicts the plight of the French peasantry demoralized by the French aristocracy in the years leading up to the revolution, the corresponding brutality demonstrated by the revolutionaries toward the former aristocrats in the early years of the revolution, and many unflattering social parallels with life in London during the same time period. It follows the lives of several protagonists through these events. The most notable are Charles Darnay and Sydney Carton.",
                Filename = string.Format(fileNameFormat, this.folderScenario.Folder.Id),
                Folder = this.folderScenario.Folder,
            };

            // Repeats the download with a half-second pause until the original file is present;
            // the loop only ends once the file exists.
            while (!System.IO.File.Exists(Path.Combine(RunningPath, fileNameOriginal)))
            {
                using (WebClient wc = new WebClient())
                {
                    wc.DownloadFile(Utilities.ShareFileName, Path.Combine(RunningPath, fileNameOriginal));
                }
                Thread.Sleep(500);
            }

            // Copies only when the per-folder file is absent, so an existing copy is reused;
            // File.Copy without overwrite would throw otherwise.
            if (System.IO.File.Exists(Path.Combine(RunningPath, fileNameOriginal)) && !System.IO.File.Exists(fileNameToSave))
            {
                System.IO.File.Copy(Path.Combine(RunningPath, fileNameOriginal), fileNameToSave);
            }

            return doc;
        }

        /// <inheritdoc />
        public override void Setup()
        {
            // A caller may assign Entity before Setup; only when it has not is the default
            // document built.
            if (Entity == null)
            {
                Entity = GetDefaultObject();
            }

            // Same wait as in GetDefaultObject but for Entity.Filename, which covers an Entity
            // supplied by the caller whose file is not yet present.
            while (!System.IO.File.Exists(Path.Combine(RunningPath, Entity.Filename)))
            {
                using (WebClient wc = new WebClient())
                {
                    wc.DownloadFile(Utilities.ShareFileName, Path.Combine(RunningPath, Entity.Filename));
                }
                Thread.Sleep(500);
            }

            // With no change set on the scenario or the entity, a new one is created and used for
            // both. A scenario change set always overrides the entity's, and when only the entity
            // has one, it is kept.
            if (ChangeSet == null && Entity.ChangeSet == null)
            {
                ChangeSetBOScenario defaultChangeTracking = new ChangeSetBOScenario();
                defaultChangeTracking.Setup();
                ChangeSet = defaultChangeTracking.ChangeSet;
                Entity.ChangeSet = ChangeSet;
            }
            else if (ChangeSet != null)
            {
                Entity.ChangeSet = ChangeSet;
            }

            // The version is created from the local file at RunningPath plus Filename.
            var input = new CreateDocumentVersionInput()
            {
                Document = this.Entity,
                FullFileName = Path.Combine(RunningPath, Entity.Filename)
            };

            // An approval role is sent only when one is set.
            if (!String.IsNullOrEmpty(ApprovalRole))
            {
                input.ChangeSetItemApprovalRole = ApprovalRole;
            }

            CreateDocumentVersionOutput output = input.CreateDocumentVersionSync();
            // The server copy replaces the local entity, so later calls work on the created
            // version.
            Entity = output.Document;
            Thread.Sleep(500);

            // As in the base scenario, the created version is then activated or made effective.
            if (this.MakeEffective)
                this.SetEffective();
            else if (this.Activate)
                this.SetActive();
        }

        /// <inheritdoc />
        public override void TearDown()
        {
            // The local file is deleted before the base teardown, and the folder is torn down
            // last, after the document itself.
            if (System.IO.File.Exists(Path.Combine(RunningPath, Entity.Filename)))
            {
                System.IO.File.Delete(Path.Combine(RunningPath, Entity.Filename));
            }
            base.TearDown();
            if (this.folderScenario != null)
            {
                this.folderScenario.TearDown();
            }
        }

        /// <summary>Creates a new version for the specified <see cref="Document"/> </summary>
        /// <param name="attributesToUpdate">The collection of <see cref="Attribute"/> to add or update</param>
        /// <param name="attributesToRemove">The collection of <see cref="Attribute"/> to remove</param>
        /// <param name="relationsToAdd">The collection of <see cref="EntityRelation"/> to create</param>
        /// <param name="relationsToUpdate">The collection of <see cref="EntityRelation"/> to update</param>
        /// <param name="relationsToRemove">The collection of <see cref="EntityRelation"/> to remove</param>
        /// <param name="stateModelsToAdd">The collection of <see cref="CurrentEntityState"/> to add</param>
        /// <param name="stateModelsToAdjust">The collection of <see cref="CurrentEntityState"/> to update</param>
        /// <param name="stateModelsToRemove">The collection of <see cref="StateModel"/> to remove</param>
        /// <param name="fullFileName">Full path and Name of the file to upoad</param>
        public void FullUpdateDocument(AttributeCollection attributesToUpdate,
           Collection<String> attributesToRemove, EntityRelationCollection relationsToAdd,
           EntityRelationCollection relationsToUpdate, EntityRelationCollection relationsToRemove,
           CurrentEntityStateCollection stateModelsToAdd, CurrentEntityStateCollection stateModelsToAdjust,
           StateModelCollection stateModelsToRemove, string fullFileName)
        {
            var input = new FullUpdateDocumentInput
            {
                FullUpdateParameters = new FullUpdateParameters
                {
                    AttributesNamesToRemove = attributesToRemove,
                    AttributesToAddOrUpdate = attributesToUpdate,
                    RelationsToAdd = relationsToAdd,
                    RelationsToRemove = relationsToRemove,
                    RelationsToUpdate = relationsToUpdate,
                    StateModelsToAdd = stateModelsToAdd,
                    StateModelsToAdjust = stateModelsToAdjust,
                    StateModelsToRemove = stateModelsToRemove
                },
                Document = Entity
            };

            // The file is sent only when a non-blank path is given; otherwise the update carries
            // no file.
            if (!string.IsNullOrWhiteSpace(fullFileName))
                input.FullFileName = fullFileName;

            // The returned document replaces Entity, as in Setup.
            Entity = input.FullUpdateDocumentSync().Document;
        }
        
        /// <summary>
        /// Get Document content
        /// </summary>
        /// <param name="targetFolder">Save Document Content in this directory</param>
        public GetDocumentContentCopyOutput GetDocumentContent(string targetFolder)
        {
            // The id is the text after "uid=" in the document URL, e.g. "...?uid=abc" gives "abc".
            // A URL without "uid=" makes IndexOf return -1, and Substring then throws.
            var input = new GetDocumentContentCopyInput
            {
                UniqueId = Entity.URL.Substring(Entity.URL.IndexOf("uid=")).Replace("uid=", string.Empty),
                TargetDirectory = targetFolder
            };

            var output = input.GetDocumentContentCopySync();
            
            Thread.Sleep(500);

            return output;
        }
    }
}
