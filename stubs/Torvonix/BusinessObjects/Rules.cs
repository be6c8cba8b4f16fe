// Stand-in for the platform's SDK: rules, and the versioned actions of the dynamic execution engine that they run.
namespace Torvonix.Foundation.BusinessObjects
{
    /// <summary>
    /// What runs a rule.
    /// </summary>
    public enum RuleType
    {
        /// <summary>An action of the dynamic execution engine.</summary>
        DynamicExecutionEngine
    }

    /// <summary>
    /// A rule.
    /// </summary>
    public class Rule : Entity
    {
        /// <summary>Gets or sets what runs the rule.</summary>
        public RuleType Type { get; set; }

        /// <summary>Gets or sets the name of the action that the rule runs.</summary>
        public string DEERule { get; set; }

        /// <summary>Gets or sets the scope.</summary>
        public string Scope { get; set; }
    }
}

namespace Torvonix.Foundation.Common.DynamicExecutionEngine
{
    using Torvonix.Foundation.BusinessObjects;

    /// <summary>
    /// A versioned action of the dynamic execution engine.
    /// </summary>
    public class Action : EntityVersion
    {
        /// <summary>Gets or sets whether the action may run.</summary>
        public bool IsEnabled { get; set; }

        /// <summary>Gets or sets the code of the action.</summary>
        public string ActionCode { get; set; }
    }
}
