using System;

using Torvonix.Foundation.BusinessObjects;
using Torvonix.Foundation.BusinessOrchestration.ChangeSetManagement.InputObjects;
using Torvonix.Foundation.Common.Base;

using TestScenarios.ChangeSetScenario;
using TestScenarios.GenericServicesScenario;

namespace TestScenarios
{
    /// <summary>
    /// Base Version scenario class
    /// </summary>
    public abstract class BaseVersionScenario<T> : BaseScenario<T> where T : EntityVersion, new()
    {
        #region properties

        /// <summary>
        /// Gets or sets a value indicating whether this instance is activate.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is activate; otherwise, <c>false</c>.
        /// </value>
        public bool Activate { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [make effective].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [make effective]; otherwise, <c>false</c>.
        /// </value>
        public bool MakeEffective { get; set; }

        /// <summary>
        /// Gets or sets the change set.
        /// </summary>
        /// <value>
        /// The change set.
        /// </value>
        public ChangeSet ChangeSet { get; set; }

        /// <summary>
        /// Gets or sets the approval role.
        /// </summary>
        /// <value>
        /// The approval role.
        /// </value>
        public string ApprovalRole { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is new definition.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is new definition; otherwise, <c>false</c>.
        /// </value>
        public bool IsNewDefinition { get; set; }

        #endregion

        #region metadata

        private ChangeSetBOScenario changeSetScenario = null;

        #endregion

        #region constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseVersionScenario&lt;T&gt;"/> class.
        /// </summary>
        public BaseVersionScenario() : this(false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseVersionScenario&lt;T&gt;"/> class.
        /// </summary>
        /// <param name="reUseObject">if set to <c>true</c> [re use object].</param>
        public BaseVersionScenario(bool reUseObject) : base(reUseObject)
        {
            // The base constructor runs first with the flag and builds the default entity; these
            // defaults are set after it.
            this.IsNewDefinition = true;
            this.ApprovalRole = string.Empty;
        }

        #endregion

        #region generic methods

        /// <summary>
        /// Setups this instance.
        /// </summary>
        public override void Setup()
        {
            // A change set is created only when none was given on the scenario or the entity, and
            // only that case is owned and torn down by this scenario.
            if (this.ChangeSet == null && this.Entity.ChangeSet == null)
            {
                this.changeSetScenario = new ChangeSetBOScenario();
                this.changeSetScenario.Setup();
                this.ChangeSet = this.changeSetScenario.ChangeSet;
                this.Entity.ChangeSet = this.ChangeSet;
            }
            else if (this.ChangeSet != null)
            {
                // An explicitly set scenario ChangeSet overrides any change set already present on
                // the entity.
                this.Entity.ChangeSet = this.ChangeSet;
            }

            this.Entity = GenericGetsScenario.CreateObjectVersion<T>(this.Entity, this.IsNewDefinition, this.ApprovalRole);

            if (this.Activate || this.MakeEffective)
            {
                if (this.changeSetScenario != null)
                {
                    // The change set on the created version replaces the one the scenario holds,
                    // so approval is requested for the persisted change set.
                    this.changeSetScenario.ChangeSet = this.Entity.ChangeSet;
                    this.changeSetScenario.RequestApproval();
                }
                else
                {
                    // The change set is fetched again by Id so the approval request carries its
                    // current server state.
                    this.Entity.ChangeSet = GenericGetsScenario.GetObjectById<ChangeSet>(this.Entity.ChangeSet.Id);
                    var requestInput = new RequestChangeSetApprovalInput { ChangeSet = this.Entity.ChangeSet };
                    requestInput.RequestChangeSetApprovalSync();
                }

                // Approval changes the entity's state on the server, so it is refreshed before
                // deciding on the effective step.
                this.Refresh();
                if (this.MakeEffective)
                    this.SetEffective();
            }
        }

        /// <summary>
        /// Tears down.
        /// </summary>
        public override void TearDown()
        {
            // Every version of the entity is terminated, not only the current one, before the
            // owned change set is torn down.
            this.Refresh();

            this.Entity = GenericGetsScenario.TerminateAllObjectVersions<T>(this.Entity);

            if (this.changeSetScenario != null)
            {
                this.changeSetScenario.TearDown();
            }
        }

        /// <summary>
        /// Sets the effective.
        /// </summary>
        public virtual void SetEffective()
        {
            if (RefreshBeforeOperations)
                Refresh();

            // A version still in the Created state is activated first, because becoming effective
            // follows activation.
            if (Entity.UniversalState == UniversalState.Created)
                this.SetActive();

            this.Entity = GenericGetsScenario.SetObjectVersionEffective<T>(this.Entity);
        }

        /// <summary>
        /// Sets the active.
        /// </summary>
        public virtual void SetActive()
        {
            if (RefreshBeforeOperations)
                Refresh();

            // Activation here means requesting approval of the entity's change set; without a
            // change set the call leaves the entity unchanged.
            if (Entity.UniversalState == UniversalState.Created && Entity.ChangeSet != null)
            {
                ChangeSetBOScenario internalScenario = new ChangeSetBOScenario();
                internalScenario.ChangeSet = this.Entity.ChangeSet;
                internalScenario.RequestApproval();
                Refresh();
            }
        }

        #endregion
    }
}
