// Stand-in for the platform's SDK: the culture and localized message service calls, handed to the in-process server.
namespace Torvonix.Foundation.BusinessOrchestration.LocalizationManagement.OutputObjects
{
    using Torvonix.Foundation.BusinessObjects.Cultures;

    /// <summary>The answer of DeleteCulture.</summary>
    public class DeleteCultureOutput { }

    /// <summary>The answer of FullUpdateLocalizedMessage.</summary>
    public class FullUpdateLocalizedMessageOutput
    {
        /// <summary>Gets or sets the messages created, with their Ids.</summary>
        public LocalizedMessageCollection LocalizedMessagesToCreate { get; set; }
    }
}

namespace Torvonix.Foundation.BusinessOrchestration.LocalizationManagement.InputObjects
{
    using Torvonix.Foundation.BusinessObjects.Cultures;
    using Torvonix.Foundation.BusinessOrchestration.LocalizationManagement.OutputObjects;
    using Torvonix.Foundation.Server;

    /// <summary>Takes a culture out of the store.</summary>
    public class DeleteCultureInput
    {
        /// <summary>Gets or sets the culture.</summary>
        public Culture Culture { get; set; }

        /// <summary>Sends the call.</summary>
        public DeleteCultureOutput DeleteCultureSync()
        {
            Store.Remove(typeof(Culture), this.Culture.Id);
            return new DeleteCultureOutput();
        }
    }

    /// <summary>Creates and removes localized messages.</summary>
    public class FullUpdateLocalizedMessageInput
    {
        /// <summary>Gets or sets the messages to create.</summary>
        public LocalizedMessageCollection LocalizedMessagesToCreate { get; set; }

        /// <summary>Gets or sets the messages to remove.</summary>
        public LocalizedMessageCollection LocalizedMessagesToRemove { get; set; }

        /// <summary>Sends the call.</summary>
        public FullUpdateLocalizedMessageOutput FullUpdateLocalizedMessageSync()
        {
            LocalizedMessageCollection created = new LocalizedMessageCollection();
            foreach (LocalizedMessage message in this.LocalizedMessagesToCreate ?? new LocalizedMessageCollection())
            {
                created.Add(GenericServer.Create(message));
            }

            foreach (LocalizedMessage message in this.LocalizedMessagesToRemove ?? new LocalizedMessageCollection())
            {
                Store.Remove(typeof(LocalizedMessage), message.Id);
            }

            return new FullUpdateLocalizedMessageOutput { LocalizedMessagesToCreate = created };
        }
    }
}
