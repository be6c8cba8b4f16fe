// Stand-in for the platform's SDK: checklists, their items and item parameters.
namespace Torvonix.Foundation.BusinessObjects
{
    using System.Collections.ObjectModel;

    /// <summary>
    /// How the items of a checklist are run.
    /// </summary>
    public enum ChecklistExecutionMode
    {
        /// <summary>One after the other.</summary>
        Serial
    }

    /// <summary>
    /// What a checklist item asks for.
    /// </summary>
    public enum ActivityType
    {
        /// <summary>A task done by hand.</summary>
        Task,
        /// <summary>An action started by hand that runs a rule.</summary>
        Action,
        /// <summary>An action that runs a rule by itself.</summary>
        Automatic
    }

    /// <summary>
    /// Where the progress of a checklist item is kept.
    /// </summary>
    public enum TrackingType
    {
        /// <summary>With each object that the checklist runs on.</summary>
        Local,
        /// <summary>Once for all of them.</summary>
        Global
    }

    /// <summary>
    /// The kind of value that a checklist item parameter takes.
    /// </summary>
    public enum ChecklistItemParameterType
    {
        /// <summary>A material.</summary>
        Material
    }

    /// <summary>
    /// A versioned checklist.
    /// </summary>
    public class Checklist : EntityVersion
    {
        /// <summary>Gets or sets the scope.</summary>
        public string Scope { get; set; }

        /// <summary>Gets or sets the type, a value of the ChecklistType lookup table.</summary>
        public string Type { get; set; }

        /// <summary>Gets or sets how the items are run.</summary>
        public ChecklistExecutionMode ExecutionMode { get; set; }

        /// <summary>Gets or sets the items.</summary>
        public ChecklistItemCollection Items { get; set; }
    }

    /// <summary>
    /// An item of a checklist.
    /// </summary>
    public class ChecklistItem : Entity
    {
        /// <summary>Gets or sets the type.</summary>
        public string Type { get; set; }

        /// <summary>Gets or sets whether the item may be done at any point.</summary>
        public bool IsFloating { get; set; }

        /// <summary>Gets or sets whether the item may be skipped.</summary>
        public bool IsOptional { get; set; }

        /// <summary>Gets or sets the place of the item among the others that are not floating.</summary>
        public int? Order { get; set; }

        /// <summary>Gets or sets what the item asks for.</summary>
        public ActivityType ActivityType { get; set; }

        /// <summary>Gets or sets where its progress is kept.</summary>
        public TrackingType TrackingType { get; set; }

        /// <summary>Gets or sets the rule that an action runs.</summary>
        public Rule Rule { get; set; }

        /// <summary>Gets or sets the parameters.</summary>
        public ChecklistItemParameterCollection ChecklistItemParameters { get; set; }
    }

    /// <summary>
    /// A collection of checklist items.
    /// </summary>
    public class ChecklistItemCollection : Collection<ChecklistItem>
    {
    }

    /// <summary>
    /// A parameter of a checklist item.
    /// </summary>
    public class ChecklistItemParameter : Entity
    {
        /// <summary>Gets or sets the kind of value.</summary>
        public ChecklistItemParameterType Type { get; set; }

        /// <summary>Gets or sets the place in which it is shown.</summary>
        public int DisplayOrder { get; set; }
    }

    /// <summary>
    /// A collection of checklist item parameters.
    /// </summary>
    public class ChecklistItemParameterCollection : Collection<ChecklistItemParameter>
    {
    }
}
