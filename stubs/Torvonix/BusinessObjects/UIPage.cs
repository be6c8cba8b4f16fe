// Stand-in for the platform's SDK: UI pages.
namespace Torvonix.Foundation.BusinessObjects
{
    /// <summary>
    /// The kind of a UI page.
    /// </summary>
    public enum UIType
    {
        /// <summary>A standard page.</summary>
        Standard
    }

    /// <summary>
    /// A UI page, its widgets held in its settings.
    /// </summary>
    public class UIPage : Entity
    {
        /// <summary>Gets or sets the kind.</summary>
        public UIType UIType { get; set; }

        /// <summary>Gets or sets whether it belongs to the platform.</summary>
        public bool IsSystem { get; set; }

        /// <summary>Gets or sets whether it is a template.</summary>
        public bool IsTemplate { get; set; }

        /// <summary>Gets or sets the settings.</summary>
        public string Settings { get; set; }
    }
}
