/*
 * Creates a picture multimedia object on the server for tests, optionally inside a newly created
 * folder, and removes it afterwards. Setup builds the object with a unique name and small content,
 * attaches the folder when the constructor asked for one, and replaces the Multimedia property
 * with the object the create call returns. TearDown relies on that returned Id: it reloads and
 * deletes the multimedia, removes any attributes listed in MultimediaAttributes from the entity
 * type, then reloads the folder and terminates it. TearDown reads Multimedia.Id directly, so Setup
 * has to run first.
 */
using Torvonix.Foundation.BusinessObjects;
using Torvonix.Foundation.BusinessOrchestration.GenericServiceManagement.InputObjects;
using Torvonix.Foundation.BusinessOrchestration.MultimediaManagement.InputObjects;
using System;
using TestScenarios.Folder;
using TestScenarios.Others;

namespace TestScenarios.Multimedia
{
    /// <summary>
    /// Multimedia BO test scenario
    /// </summary>
    public class MultimediaBOScenario
    {
        /// <summary>
        /// The multimedia
        /// </summary>
        public Torvonix.Foundation.BusinessObjects.Multimedia Multimedia
        {
            get; set;
        }

        /// <summary>
        /// The folder
        /// </summary>
        internal Torvonix.Foundation.BusinessObjects.Folder Folder
        {
            get; set;
        }

        /// <summary>
        /// The attributes
        /// </summary>
        public AttributeCollection MultimediaAttributes
        {
            get; internal set;
        }

        /// <summary>
        /// the number of relations to have
        /// </summary>
        public Int32 NumberOfRelations { get; set; }

        /// <summary>
        /// Is this object a template
        /// </summary>
        public Boolean IsTemplate { get; set; }

        /// <summary>
        /// The scope
        /// </summary>
        public String Scope { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="MultimediaBOScenario"/> class.
        /// </summary>
        public MultimediaBOScenario() : this(true)
        {

        }

        /// <summary>
        /// The parameterless constructor passes true, so by default Setup also creates a folder.
        /// </summary>
        private bool hasFolder = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="MultimediaBOScenario"/> class.
        /// </summary>
        /// <param name="hasFolder">if set to <c>true</c> [has folder].</param>
        public MultimediaBOScenario(bool hasFolder)
        {
            this.hasFolder = hasFolder;
        }

        /// <summary>
        /// Setups test actions
        /// </summary>
        public void Setup()
        {
            Torvonix.Foundation.BusinessObjects.Multimedia newMultimedia = new Torvonix.Foundation.BusinessObjects.Multimedia();

            newMultimedia.Name = String.Format("Z_Automatic_Multimedia_{0}", Utilities.GetUniqueKey());
            newMultimedia.Type = MultimediaType.Picture;
            // A null, empty or whitespace-only Scope falls back to "General".
            newMultimedia.Scope = !String.IsNullOrWhiteSpace(this.Scope) ? this.Scope : "General";
            newMultimedia.Content = new Byte[] { 1, 1, 1, 1 };
            // FileSize matches the length of the four-byte Content array above.
            newMultimedia.FileSize = 4;
            newMultimedia.Extension = "jpg";


            this.Multimedia = newMultimedia;

            // The folder is created before the multimedia so the multimedia can reference it when
            // it is created.
            if (hasFolder)
            {
                this.Folder = FolderOperations.CreateFolder(null, String.Format("Z_Automatic_Folder_{0}", Utilities.GetUniqueKey()));
                this.Multimedia.Folder = this.Folder;
            }

            var input = new CreateObjectInput()
            {
                Object = this.Multimedia
            };

            // The create result replaces the local object, so Multimedia now carries the
            // server-assigned Id that TearDown checks.
            this.Multimedia = (input.CreateObjectSync().Object as Torvonix.Foundation.BusinessObjects.Multimedia);
        }

        /// <summary>
        /// Tears the test actions 
        /// </summary>
        public void TearDown()
        {
            // An Id of zero or less means nothing was recorded as created, so the reload and
            // delete are skipped.
            if (this.Multimedia.Id > 0) {
                // The object is reloaded by Id so the delete works on the current server state,
                // not the copy kept since Setup.
                this.Multimedia = new GetObjectByIdInput()
                {
                    Id = this.Multimedia.Id,
                    Type = new Torvonix.Foundation.BusinessObjects.Multimedia()
                }.GetObjectByIdSync().Instance as Torvonix.Foundation.BusinessObjects.Multimedia;

                // If the reload gives nothing of type Multimedia, the delete is skipped.
                if (this.Multimedia != null)
                {
                    DeleteMultimediaInput deleteInput = new DeleteMultimediaInput()
                    {
                        Multimedia = this.Multimedia,
                        IgnoreLastServiceId = true
                    };
                    deleteInput.DeleteMultimediaSync();
                }
            }

            if (this.MultimediaAttributes != null && this.MultimediaAttributes.Count > 0)
            {
                // The attributes are removed from the "Multimedia" entity type only after the
                // multimedia itself has been deleted.
                EntityTypeScenario.RemoveEntityTypeAttributes("Multimedia", this.MultimediaAttributes);
            }

            if (this.Folder != null && this.Folder.Id > 0) {
                this.Folder = new GetObjectByIdInput()
                {
                    Id = this.Folder.Id,
                    Type = new Torvonix.Foundation.BusinessObjects.Folder()
                }.GetObjectByIdSync().Instance as Torvonix.Foundation.BusinessObjects.Folder;

                // Terminate is called only when the reloaded folder is not already Terminated, so
                // running TearDown again does not terminate it twice.
                if (this.Folder.UniversalState != Torvonix.Foundation.Common.Base.UniversalState.Terminated)
                {
                    TerminateObjectInput inputTerminate = new TerminateObjectInput()
                    {
                        Object = this.Folder,
                        IgnoreLastServiceId = true
                    };
                    inputTerminate.TerminateObjectSync();
                }
            }
        }
    }
}
