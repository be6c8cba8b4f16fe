// Stand-in for the platform's SDK: the change set service calls and the generic calls on versions and locks, handed to the in-process server.
namespace Torvonix.Foundation.BusinessOrchestration.ChangeSetManagement.OutputObjects
{
    using Torvonix.Foundation.BusinessObjects;

    /// <summary>The answer of a service that hands back a change set.</summary>
    public abstract class ChangeSetOutput
    {
        /// <summary>Gets or sets the change set.</summary>
        public ChangeSet ChangeSet { get; set; }
    }

    /// <summary>The answer of CreateChangeSet.</summary>
    public class CreateChangeSetOutput : ChangeSetOutput { }

    /// <summary>The answer of CreateChangeSetTemplate.</summary>
    public class CreateChangeSetTemplateOutput : ChangeSetOutput { }

    /// <summary>The answer of AddChangeSetItems.</summary>
    public class AddChangeSetItemsOutput : ChangeSetOutput { }

    /// <summary>The answer of RequestChangeSetApproval.</summary>
    public class RequestChangeSetApprovalOutput : ChangeSetOutput { }

    /// <summary>The answer of ApproveChangeSet.</summary>
    public class ApproveChangeSetOutput : ChangeSetOutput { }

    /// <summary>The answer of ApproveChangeSetItem.</summary>
    public class ApproveChangeSetItemOutput : ChangeSetOutput { }

    /// <summary>The answer of RejectChangeSet.</summary>
    public class RejectChangeSetOutput : ChangeSetOutput { }

    /// <summary>The answer of TerminateChangeSet.</summary>
    public class TerminateChangeSetOutput : ChangeSetOutput { }

    /// <summary>The answer of LoadChangeSetAttributes.</summary>
    public class LoadChangeSetAttributesOutput : ChangeSetOutput { }

    /// <summary>The answer of LoadChangeSetRelations.</summary>
    public class LoadChangeSetRelationsOutput : ChangeSetOutput { }

    /// <summary>The answer of LoadChangeSetStateModels.</summary>
    public class LoadChangeSetStateModelsOutput : ChangeSetOutput { }
}

namespace Torvonix.Foundation.BusinessOrchestration.ChangeSetManagement.InputObjects
{
    using Torvonix.Foundation.BusinessObjects;
    using Torvonix.Foundation.BusinessOrchestration.ChangeSetManagement.OutputObjects;
    using Torvonix.Foundation.Common.Base;
    using Torvonix.Foundation.Server;

    /// <summary>Creates a change set.</summary>
    public class CreateChangeSetInput
    {
        /// <summary>Gets or sets the change set.</summary>
        public ChangeSet ChangeSet { get; set; }

        /// <summary>Sends the call.</summary>
        public CreateChangeSetOutput CreateChangeSetSync()
        {
            return new CreateChangeSetOutput { ChangeSet = ChangeSetServer.Create(this.ChangeSet) };
        }
    }

    /// <summary>Creates a change set as a template.</summary>
    public class CreateChangeSetTemplateInput
    {
        /// <summary>Gets or sets the change set.</summary>
        public ChangeSet ChangeSet { get; set; }

        /// <summary>Sends the call.</summary>
        public CreateChangeSetTemplateOutput CreateChangeSetTemplateSync()
        {
            return new CreateChangeSetTemplateOutput { ChangeSet = ChangeSetServer.Create(this.ChangeSet) };
        }
    }

    /// <summary>Adds items to a change set.</summary>
    public class AddChangeSetItemsInput
    {
        /// <summary>Gets or sets the change set.</summary>
        public ChangeSet ChangeSet { get; set; }

        /// <summary>Gets or sets the items.</summary>
        public ChangeSetItemCollection ChangeSetItems { get; set; }

        /// <summary>Sends the call.</summary>
        public AddChangeSetItemsOutput AddChangeSetItemsSync()
        {
            return new AddChangeSetItemsOutput { ChangeSet = (ChangeSet)GenericServer.Apply(this.ChangeSet, e => ChangeSetServer.AddItems((ChangeSet)e, this.ChangeSetItems)) };
        }
    }

    /// <summary>Requests the approval of a change set.</summary>
    public class RequestChangeSetApprovalInput
    {
        /// <summary>Gets or sets the change set.</summary>
        public ChangeSet ChangeSet { get; set; }

        /// <summary>Sends the call.</summary>
        public RequestChangeSetApprovalOutput RequestChangeSetApprovalSync()
        {
            return new RequestChangeSetApprovalOutput { ChangeSet = (ChangeSet)GenericServer.Apply(this.ChangeSet, e => ChangeSetServer.RequestApproval((ChangeSet)e)) };
        }
    }

    /// <summary>Approves a change set.</summary>
    public class ApproveChangeSetInput
    {
        /// <summary>Gets or sets the change set.</summary>
        public ChangeSet ChangeSet { get; set; }

        /// <summary>Sends the call.</summary>
        public ApproveChangeSetOutput ApproveChangeSetSync()
        {
            return new ApproveChangeSetOutput { ChangeSet = (ChangeSet)GenericServer.Apply(this.ChangeSet, e => ChangeSetServer.Approve((ChangeSet)e)) };
        }
    }

    /// <summary>Approves an item of a change set.</summary>
    public class ApproveChangeSetItemInput
    {
        /// <summary>Gets or sets the item.</summary>
        public ChangeSetItem ChangeSetItem { get; set; }

        /// <summary>Sends the call.</summary>
        public ApproveChangeSetItemOutput ApproveChangeSetItemSync()
        {
            return new ApproveChangeSetItemOutput { ChangeSet = GenericServer.Plain(ChangeSetServer.ApproveItem(this.ChangeSetItem)) };
        }
    }

    /// <summary>Rejects a change set.</summary>
    public class RejectChangeSetInput
    {
        /// <summary>Gets or sets the change set.</summary>
        public ChangeSet ChangeSet { get; set; }

        /// <summary>Gets or sets whether the check of the last service is skipped.</summary>
        public bool IgnoreLastServiceId { get; set; }

        /// <summary>Sends the call.</summary>
        public RejectChangeSetOutput RejectChangeSetSync()
        {
            return new RejectChangeSetOutput { ChangeSet = (ChangeSet)GenericServer.Apply(this.ChangeSet, e => ChangeSetServer.Reject((ChangeSet)e)) };
        }
    }

    /// <summary>Terminates a change set.</summary>
    public class TerminateChangeSetInput
    {
        /// <summary>Gets or sets the change set.</summary>
        public ChangeSet ChangeSet { get; set; }

        /// <summary>Gets or sets whether the check of the last service is skipped.</summary>
        public bool IgnoreLastServiceId { get; set; }

        /// <summary>Sends the call.</summary>
        public TerminateChangeSetOutput TerminateChangeSetSync()
        {
            return new TerminateChangeSetOutput { ChangeSet = GenericServer.SetState(this.ChangeSet, UniversalState.Terminated) };
        }
    }

    /// <summary>Loads the attributes of a change set onto it.</summary>
    public class LoadChangeSetAttributesInput
    {
        /// <summary>Gets or sets the change set.</summary>
        public ChangeSet ChangeSet { get; set; }

        /// <summary>Sends the call.</summary>
        public LoadChangeSetAttributesOutput LoadChangeSetAttributesSync()
        {
            ChangeSet changeSet = Store.Copy(this.ChangeSet);
            changeSet.Attributes = GenericServer.LoadAttributes(changeSet, null).Attributes;
            return new LoadChangeSetAttributesOutput { ChangeSet = changeSet };
        }
    }

    /// <summary>Loads the relations of a change set onto it.</summary>
    public class LoadChangeSetRelationsInput
    {
        /// <summary>Gets or sets the change set.</summary>
        public ChangeSet ChangeSet { get; set; }

        /// <summary>Sends the call.</summary>
        public LoadChangeSetRelationsOutput LoadChangeSetRelationsSync()
        {
            ChangeSet changeSet = Store.Copy(this.ChangeSet);
            changeSet.Relations = GenericServer.LoadRelations(changeSet, null).Relations;
            return new LoadChangeSetRelationsOutput { ChangeSet = changeSet };
        }
    }

    /// <summary>Loads the current states of a change set onto it.</summary>
    public class LoadChangeSetStateModelsInput
    {
        /// <summary>Gets or sets the change set.</summary>
        public ChangeSet ChangeSet { get; set; }

        /// <summary>Sends the call.</summary>
        public LoadChangeSetStateModelsOutput LoadChangeSetStateModelsSync()
        {
            ChangeSet changeSet = Store.Copy(this.ChangeSet);
            changeSet.CurrentStates = GenericServer.LoadStateModels(changeSet, null).CurrentStates;
            return new LoadChangeSetStateModelsOutput { ChangeSet = changeSet };
        }
    }
}

namespace Torvonix.Foundation.BusinessOrchestration.GenericServiceManagement.OutputObjects
{
    /// <summary>The answer of CreateObjectVersion.</summary>
    public class CreateObjectVersionOutput : ObjectOutput { }

    /// <summary>The answer of SetObjectVersionEffective.</summary>
    public class SetObjectVersionEffectiveOutput : ObjectOutput { }

    /// <summary>The answer of TerminateAllVersions.</summary>
    public class TerminateAllVersionsOutput : ObjectOutput { }

    /// <summary>The answer of LockObjects.</summary>
    public class LockObjectsOutput { }

    /// <summary>The answer of UnlockObjects.</summary>
    public class UnlockObjectsOutput { }
}

namespace Torvonix.Foundation.BusinessOrchestration.GenericServiceManagement.InputObjects
{
    using System.Collections.ObjectModel;
    using Torvonix.Foundation.BusinessObjects;
    using Torvonix.Foundation.BusinessOrchestration.GenericServiceManagement.OutputObjects;
    using Torvonix.Foundation.Common.Base;
    using Torvonix.Foundation.Server;

    /// <summary>Creates a version of an object.</summary>
    public class CreateObjectVersionInput
    {
        /// <summary>Gets or sets the object.</summary>
        public object Object { get; set; }

        /// <summary>Gets or sets whether it is the first version of a new name, rather than the next version of the name.</summary>
        public bool IsNewDefinition { get; set; }

        /// <summary>Gets or sets the name of the role that approves the change set of the version; empty leaves the change set's role.</summary>
        public string ApprovalRole { get; set; }

        /// <summary>Sends the call.</summary>
        public CreateObjectVersionOutput CreateObjectVersionSync()
        {
            return new CreateObjectVersionOutput { Object = ChangeSetServer.CreateVersion((EntityVersion)this.Object, this.IsNewDefinition, this.ApprovalRole) };
        }
    }

    /// <summary>Makes a version of an object the effective one.</summary>
    public class SetObjectVersionEffectiveInput
    {
        /// <summary>Gets or sets the object.</summary>
        public object Object { get; set; }

        /// <summary>Sends the call.</summary>
        public SetObjectVersionEffectiveOutput SetObjectVersionEffectiveSync()
        {
            return new SetObjectVersionEffectiveOutput { Object = ChangeSetServer.MakeEffective((EntityVersion)this.Object) };
        }
    }

    /// <summary>Terminates every version of an object.</summary>
    public class TerminateAllVersionsInput
    {
        /// <summary>Gets or sets the object.</summary>
        public object Object { get; set; }

        /// <summary>Gets or sets whether the check of the last service is skipped.</summary>
        public bool IgnoreLastServiceId { get; set; }

        /// <summary>Sends the call.</summary>
        public TerminateAllVersionsOutput TerminateAllVersionsSync()
        {
            return new TerminateAllVersionsOutput { Object = ChangeSetServer.TerminateAllVersions((EntityVersion)this.Object) };
        }
    }

    /// <summary>Locks objects.</summary>
    public class LockObjectsInput
    {
        /// <summary>Gets or sets the objects.</summary>
        public Collection<object> Objects { get; set; }

        /// <summary>Sends the call.</summary>
        public LockObjectsOutput LockObjectsSync()
        {
            foreach (object value in this.Objects)
            {
                GenericServer.Apply(value, e => ((EntityVersion)e).IsLocked = true);
            }

            return new LockObjectsOutput();
        }
    }

    /// <summary>Unlocks objects.</summary>
    public class UnlockObjectsInput
    {
        /// <summary>Gets or sets the objects.</summary>
        public Collection<object> Objects { get; set; }

        /// <summary>Sends the call.</summary>
        public UnlockObjectsOutput UnlockObjectsSync()
        {
            foreach (object value in this.Objects)
            {
                GenericServer.Apply(value, e => ((EntityVersion)e).IsLocked = false);
            }

            return new UnlockObjectsOutput();
        }
    }
}
