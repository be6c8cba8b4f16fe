// Stand-in for the platform's SDK: the configuration entries, kept in a tree of paths.
namespace Torvonix.Foundation.Configuration
{
    using Torvonix.Foundation.Common.Base;

    /// <summary>
    /// A configuration entry: a named value under a path such as <c>/A/B/</c>.
    /// </summary>
    public class Config : CoreBase
    {
        /// <summary>Gets or sets the name.</summary>
        public string Name { get; set; }

        /// <summary>Gets or sets the path: the parent's path, the name and a closing slash.</summary>
        public string Path { get; set; }

        /// <summary>Gets or sets the value.</summary>
        public object Value { get; set; }

        /// <summary>Gets or sets the full name of the value's .NET type.</summary>
        public string ValueType { get; set; }
    }
}
