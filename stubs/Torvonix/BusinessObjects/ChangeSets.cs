// Stand-in for the platform's SDK: versioned objects, and the change sets that their versions are made and approved in.
namespace Torvonix.Foundation.BusinessObjects
{
    using System.Collections.ObjectModel;
    using Torvonix.Foundation.Security;

    /// <summary>
    /// An object kept in versions under one name; a version is made in a change set.
    /// </summary>
    public abstract class EntityVersion : Entity
    {
        /// <summary>Gets or sets the version number, from 1 up.</summary>
        public int Version { get; set; }

        /// <summary>Gets or sets the change set that the version was made in.</summary>
        public ChangeSet ChangeSet { get; set; }

        /// <summary>Gets or sets whether the version is locked.</summary>
        public bool IsLocked { get; set; }
    }

    /// <summary>
    /// Where a change set stands in its approval.
    /// </summary>
    public enum ChangeSetSystemState
    {
        /// <summary>Open to changes; approval not yet requested.</summary>
        Open,
        /// <summary>Waiting for a holder of the approval role.</summary>
        WaitingApproval,
        /// <summary>Approved.</summary>
        Approved,
        /// <summary>Rejected.</summary>
        Rejected
    }

    /// <summary>
    /// A set of object versions that are approved together.
    /// </summary>
    public class ChangeSet : Entity
    {
        /// <summary>Gets or sets the type, a value of the ChangeSetType lookup table.</summary>
        public string Type { get; set; }

        /// <summary>Gets or sets the role whose holders approve the change set; none lets anyone approve it.</summary>
        public Role ApprovalRole { get; set; }

        /// <summary>Gets or sets whether approval makes the versions effective rather than active.</summary>
        public bool MakeEffectiveOnApproval { get; set; }

        /// <summary>Gets or sets where the change set stands in its approval.</summary>
        public ChangeSetSystemState SystemState { get; set; }

        /// <summary>Gets or sets the items.</summary>
        public ChangeSetItemCollection ChangeSetItemsCollection { get; set; }
    }

    /// <summary>
    /// An object version in a change set; it is Active once approved.
    /// </summary>
    public class ChangeSetItem : Entity
    {
        /// <summary>Gets or sets the Id of the version.</summary>
        public long ObjectId { get; set; }

        /// <summary>Gets or sets the name of the version's business-object class.</summary>
        public string ObjectType { get; set; }

        /// <summary>Gets or sets the version number.</summary>
        public int ObjectVersion { get; set; }
    }

    /// <summary>
    /// A collection of change set items.
    /// </summary>
    public class ChangeSetItemCollection : Collection<ChangeSetItem>
    {
    }
}
