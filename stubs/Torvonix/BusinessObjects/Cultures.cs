// Stand-in for the platform's SDK: cultures and the localized messages kept for them.
namespace Torvonix.Foundation.BusinessObjects.Cultures
{
    using System.Collections.ObjectModel;

    /// <summary>
    /// What a localized message is.
    /// </summary>
    public enum LocalizedMessageType
    {
        /// <summary>A message.</summary>
        Message,
        /// <summary>A text.</summary>
        Text
    }

    /// <summary>
    /// Where a localized message is used.
    /// </summary>
    public enum LocalizedMessageUsageType
    {
        /// <summary>By the client.</summary>
        Client,
        /// <summary>By the framework.</summary>
        FrameworkMessages
    }

    /// <summary>
    /// A culture, such as <c>en-US</c>.
    /// </summary>
    public class Culture : Entity
    {
        /// <summary>Gets or sets the file of the culture's flag.</summary>
        public string FlagImageFile { get; set; }
    }

    /// <summary>
    /// A message text in a culture.
    /// </summary>
    public class LocalizedMessage : Entity
    {
        /// <summary>Gets or sets the culture.</summary>
        public Culture Culture { get; set; }

        /// <summary>Gets or sets what the message is.</summary>
        public LocalizedMessageType MessageType { get; set; }

        /// <summary>Gets or sets the text.</summary>
        public string MessageText { get; set; }

        /// <summary>Gets or sets where the message is used.</summary>
        public LocalizedMessageUsageType UsageType { get; set; }
    }

    /// <summary>
    /// A collection of localized messages.
    /// </summary>
    public class LocalizedMessageCollection : Collection<LocalizedMessage>
    {
    }
}
