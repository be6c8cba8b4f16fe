// Stand-in for the platform's SDK: the multimedia service calls, handed to the in-process server.
namespace Torvonix.Foundation.BusinessOrchestration.MultimediaManagement.OutputObjects
{
    /// <summary>The answer of DeleteMultimedia.</summary>
    public class DeleteMultimediaOutput { }
}

namespace Torvonix.Foundation.BusinessOrchestration.MultimediaManagement.InputObjects
{
    using Torvonix.Foundation.BusinessObjects;
    using Torvonix.Foundation.BusinessOrchestration.MultimediaManagement.OutputObjects;
    using Torvonix.Foundation.Server;

    /// <summary>Takes a multimedia item out of the store.</summary>
    public class DeleteMultimediaInput
    {
        /// <summary>Gets or sets the multimedia item.</summary>
        public Multimedia Multimedia { get; set; }

        /// <summary>Gets or sets whether the check of the last service is skipped.</summary>
        public bool IgnoreLastServiceId { get; set; }

        /// <summary>Sends the call.</summary>
        public DeleteMultimediaOutput DeleteMultimediaSync()
        {
            Store.Remove(typeof(Multimedia), this.Multimedia.Id);
            return new DeleteMultimediaOutput();
        }
    }
}
