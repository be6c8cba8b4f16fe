// Stand-in for the platform's SDK: name generators and their tokens.
namespace Torvonix.Foundation.BusinessObjects
{
    using System.Collections.ObjectModel;

    /// <summary>
    /// How a token of a name generator works out its part of a name.
    /// </summary>
    public enum CalculationMethod
    {
        /// <summary>The entity's name.</summary>
        EntityName,
        /// <summary>The date and time, in the token's format.</summary>
        DateTime,
        /// <summary>A counter that starts again when it runs over.</summary>
        RollOverCounter
    }

    /// <summary>
    /// A name generator: the tokens that make a name, in their order.
    /// </summary>
    public class NameGenerator : Entity
    {
        /// <summary>Gets or sets the tokens.</summary>
        public GeneratorTokenCollection Tokens { get; set; }
    }

    /// <summary>
    /// A part of a generated name.
    /// </summary>
    public class GeneratorToken
    {
        /// <summary>Gets or sets how the part is worked out.</summary>
        public CalculationMethod CalculationMethod { get; set; }

        /// <summary>Gets or sets the name.</summary>
        public string Name { get; set; }

        /// <summary>Gets or sets the place in the name.</summary>
        public int Order { get; set; }

        /// <summary>Gets or sets the description.</summary>
        public string Description { get; set; }

        /// <summary>Gets or sets the format.</summary>
        public string Format { get; set; }

        /// <summary>Gets or sets the fixed value.</summary>
        public string Value { get; set; }

        /// <summary>Gets or sets the path of the calendar.</summary>
        public string CalendarPath { get; set; }
    }

    /// <summary>
    /// A collection of generator tokens.
    /// </summary>
    public class GeneratorTokenCollection : Collection<GeneratorToken>
    {
    }
}
