/*
 * Creates or borrows a checklist on the server for tests, and removes it afterwards. When no
 * Checklist is preset, Setup builds or finds one by name and attaches a change set, either its own
 * or the caller's. It numbers the items, creates the checklist, and drives the change set through
 * approval and effectiveness as MakeActive and MakeEffective ask. When a Checklist is preset,
 * Setup takes one from ChecklistVersionReUseObjectsScenario instead. Either path can then lock the
 * checklist as the current or test user, and TearDown reloads it by name, unlocks test-user locks
 * and terminates all versions unless the shared default checklist was used.
 */
using Torvonix.Foundation.BusinessObjects;
using Torvonix.Foundation.BusinessOrchestration.GenericServiceManagement.InputObjects;
using Torvonix.Foundation.Common.Base;
using System;
using TestScenarios.GenericServicesScenario;
using TestScenarios.Others;
using Rule = Torvonix.Foundation.BusinessObjects.Rule;

namespace TestScenarios.ChecklistScenario
{
    public class ChecklistScenario
    {
        public ChecklistItemCollection ChecklistItemCol { get; set; }

        public int NumberOfCheckListItems { get; set; }

        public Checklist Checklist { get; set; }

        public ChecklistItem ChecklistItem { get; set; }

        public bool MakeActive { get; set; }

        public bool MakeEffective { get; set; }

        public ChangeSet ChangeSet { get; set; }

        public Rule Rule { get; set; }

        public AttributeCollection CheckListVersionAttributes
        {
            get
            {
                return checklistVersionAttributes;
            }
        }

        private bool hasOnlyMandatoryProperties = false;
        /// <summary>
        /// The next Order value for a non-floating item in Setup. It starts at 1 and is never
        /// reset, so numbering runs on across the items in list order.
        /// </summary>
        private int order = 1;
        /// <summary>
        /// Filled only by GenerateAttributes and stays null until that is called.
        /// </summary>
        private AttributeCollection checklistVersionAttributes = null;
        /// <summary>
        /// The change-set scenario that the later approval and teardown calls in Setup use. Both
        /// the own-change-set branch and the caller-change-set branch set it.
        /// </summary>
        private TestScenarios.ChangeSetScenario.ChangeSetBOScenario csbsScenario = null;
        /// <summary>
        /// Set when the reused checklist is the shared Default one, so TearDown leaves it in place.
        /// </summary>
        private bool isSharedDefaultChecklist = false;

        /// <summary>
        /// The bool constructor leaves ExecutionMode at its enum default; only this constructor
        /// sets Serial, and Setup copies ExecutionMode onto the checklist.
        /// </summary>
        public ChecklistScenario()
            : this(true)
        {
            ExecutionMode = ChecklistExecutionMode.Serial;
        }

        public ChecklistScenario(bool hasOnlyMandatoryProperties)
        {
            NumberOfCheckListItems = 3;
            MakeEffective = false;
            this.hasOnlyMandatoryProperties = hasOnlyMandatoryProperties;

            // Registers ChecklistType lookup values, including the "Equipment" type that Setup
            // gives new checklists.
            LookupTableScenario.AddLookupTableValues("ChecklistType", "Reliability", "Equipment", "Product", "Material", "Step");

            // A unique key keeps names apart from earlier runs, because Setup first looks the name
            // up and reuses any match.
            ChecklistName = string.Format("CL_{0}", Utilities.GetUniqueKey());
        }

        public string ChecklistName { get; set; }

        public ChecklistVersionReUseObjectsScenario.AvailableChecklistsVersion ReUseChecklistOption { get; set; }

        public bool LockChecklistWithCurrentUser { get; set; }

        public bool LockChecklistWithTestUser { get; set; }

        /// <summary>
        /// Acts only on an unlocked checklist. With LockChecklistWithTestUser the lock call runs
        /// while impersonating the test user, so that user owns the lock; with only
        /// LockChecklistWithCurrentUser it runs as the caller. The impersonation is reset after the
        /// call.
        /// </summary>
        private void LockChecklist(Torvonix.Foundation.BusinessObjects.Checklist checklist)
        {
            if (!checklist.IsLocked)
            {
                System.Security.Principal.WindowsImpersonationContext wictx = null;
                if (LockChecklistWithTestUser)
                {
                    wictx = ImpersonateUserUtil.ImpersonateUser("testuser", "EXAMPLE", "<password>");
                }
                if (LockChecklistWithTestUser || LockChecklistWithCurrentUser)
                {
                    new Torvonix.Foundation.BusinessOrchestration.GenericServiceManagement.InputObjects.LockObjectsInput
                    {
                        Objects = new System.Collections.ObjectModel.Collection<object> { checklist }
                    }.LockObjectsSync();
                }
                if (LockChecklistWithTestUser && wictx != null)
                {
                    ImpersonateUserUtil.ResetImpersonateUser(wictx);
                }
            }
        }

        /// <summary>
        /// Only a lock taken as the test user is released, under the same impersonation; with only
        /// LockChecklistWithCurrentUser set, the checklist stays locked.
        /// </summary>
        private void UnlockChecklist(Torvonix.Foundation.BusinessObjects.Checklist checklist)
        {
            if (checklist.IsLocked)
            {
                System.Security.Principal.WindowsImpersonationContext wictx = null;
                if (LockChecklistWithTestUser)
                {
                    wictx = ImpersonateUserUtil.ImpersonateUser("testuser", "EXAMPLE", "<password>");

                    UnlockObjectsInput input = new Torvonix.Foundation.BusinessOrchestration.GenericServiceManagement.InputObjects.UnlockObjectsInput
                    {
                        Objects = new System.Collections.ObjectModel.Collection<object> { checklist }
                    };
                    input.UnlockObjectsSync();

                    ImpersonateUserUtil.ResetImpersonateUser(wictx);
                }
            }
        }

        public ChecklistExecutionMode ExecutionMode { get; set; }

        public void Setup()
        {
            // A null Checklist selects the create path; a preset Checklist selects the reuse path
            // below, which replaces its value.
            if (this.Checklist == null)
            {
                // A failed lookup is treated like a missing name and leads to a new checklist.
                try
                {
                    Checklist = GenericGetsScenario.GetObjectByName<Checklist>(ChecklistName);
                }
                catch
                {
                    Checklist = null;
                }
                if (Checklist == null)
                {
                    Checklist = new Checklist();
                    Checklist.Name = ChecklistName;
                    Checklist.Scope = "General";
                    Checklist.Type = "Equipment";

                    // This value is replaced by ExecutionMode just before creation.
                    Checklist.ExecutionMode = ChecklistExecutionMode.Serial;
                }
                if (this.ChangeSet == null)
                {
                    //cannot use ChangeSetScenario because it will force Checklist creation 
                    //if it didn't exist before and add unnecessary Checklist even if user just
                    //provided a ChangeSet for the Checklist to use
                    csbsScenario = new TestScenarios.ChangeSetScenario.ChangeSetBOScenario();
                    csbsScenario.UseNameGenerator = true;

                    // Without MakeEffective, approval must leave the checklist Active rather than
                    // Effective.
                    if (!MakeEffective)
                    {
                        csbsScenario.ChangeSet.MakeEffectiveOnApproval = false;
                    }

                    csbsScenario.Setup();

                    ChangeSet = csbsScenario.ChangeSet;

                }
                else
                {
                    // A given change set is approved through a scenario that does not set it up again.
                    csbsScenario = new TestScenarios.ChangeSetScenario.ChangeSetBOScenario { ChangeSet = this.ChangeSet };
                }
                Checklist.ChangeSet = ChangeSet;

                if (this.ChecklistItemCol != null)
                {
                    // Example: for items A, B (floating) and C, A gets Order 1 and C gets 2, while
                    // B keeps its own Order. An item whose IsFloating is null counts as not
                    // floating.
                    foreach (ChecklistItem item in this.ChecklistItemCol)
                    {
                        if (item.IsFloating != true)
                        {
                            item.Order = order;
                            order++;
                        }                        
                    }

                    Checklist.Items = this.ChecklistItemCol;
                }

                Checklist.ExecutionMode = ExecutionMode;
                // The instance the server returns replaces the local one and carries the Id that
                // the later reloads use.
                Checklist = new CreateObjectInput
                {
                    Object = Checklist
                }.CreateObjectSync().Object as Torvonix.Foundation.BusinessObjects.Checklist;

                // Both options begin by requesting approval, and the reload picks up the state the
                // server then gives.
                if (MakeActive || MakeEffective)
                {
                    csbsScenario.RequestApproval();

                    Checklist = GenericGetsScenario.GetObjectById<Checklist>(Checklist.Id);
                }

                if (MakeActive)
                {
                    csbsScenario.ApproveChangeSet();

                    Checklist = GenericGetsScenario.GetObjectById<Checklist>(Checklist.Id);
                }

                if (MakeEffective)
                {

                    // Example: with MakeEffective alone the checklist is still unapproved here, so
                    // the change set is approved now; with MakeActive as well it was approved
                    // above and this step is skipped.
                    if (Checklist.UniversalState != UniversalState.Active && Checklist.UniversalState != UniversalState.Effective)
                    {
                        csbsScenario.ApproveChangeSet();

                        //Refresh Checklist instance
                        Checklist = GenericGetsScenario.GetObjectById<Checklist>(Checklist.Id);
                    }
                    // Covers a change set that did not make the checklist effective on approval;
                    // an already Effective checklist is left alone.
                    if (Checklist.UniversalState != UniversalState.Effective)
                    {
                        SetObjectVersionEffectiveInput setObjectVersionEffectiveInput = new SetObjectVersionEffectiveInput();
                        setObjectVersionEffectiveInput.Object = Checklist;
                        setObjectVersionEffectiveInput.SetObjectVersionEffectiveSync();
                    }

                    //Refresh Checklist instance
                    Checklist = GenericGetsScenario.GetObjectById<Checklist>(Checklist.Id);

                    // The change-set scenario is torn down only on the MakeEffective path.
                    csbsScenario.TearDown();

                }

                // The reload before locking gives LockChecklist the current IsLocked, and the
                // reload after it gives callers the locked state.
                if (LockChecklistWithCurrentUser || LockChecklistWithTestUser )
                {
                    //Refresh Checklist instance
                    Checklist = GenericGetsScenario.GetObjectById<Checklist>(Checklist.Id);

                    LockChecklist(Checklist);

                    //Refresh Checklist instance
                    Checklist = GenericGetsScenario.GetObjectById<Checklist>(Checklist.Id);
                }
            }
            else
            {
                ChecklistVersionReUseObjectsScenario scenario = new ChecklistVersionReUseObjectsScenario();
                scenario.ReUseChecklistVersion = ReUseChecklistOption;
                scenario.Setup();
                isSharedDefaultChecklist = ReUseChecklistOption == ChecklistVersionReUseObjectsScenario.AvailableChecklistsVersion.Default;

                Checklist = scenario.Checklist;

                // Reloading by name gives the server's current version instead of the instance the
                // reuse scenario holds.
                Checklist = GenericGetsScenario.GetObjectByName<Checklist>(Checklist.Name);

                if (LockChecklistWithCurrentUser || LockChecklistWithTestUser)
                {
                    //Refresh instance
                    Checklist = GenericGetsScenario.GetObjectByName<Checklist>(Checklist.Name);

                    LockChecklist(Checklist);

                    //Refresh instance
                    Checklist = GenericGetsScenario.GetObjectByName<Checklist>(Checklist.Name);
                }
            }
        }

        public void TearDown()
        {
            // Checklist must be non-null here, since its Name is read before the null check.
            Checklist = GenericGetsScenario.GetObjectByName<Checklist>(Checklist.Name);

            // A positive Id marks a checklist that exists on the server.
            if (Checklist != null && Checklist.Id > 0)
            {
                if (LockChecklistWithTestUser)
                {
                    //Refresh Checklist instance
                    Checklist = GenericGetsScenario.GetObjectById<Checklist>(Checklist.Id);

                    UnlockChecklist(Checklist);
                }

                // All versions are terminated, not only the one loaded; the shared default
                // checklist is kept for the next tests.
                if (!isSharedDefaultChecklist)
                {
                    TerminateAllVersionsInput terminateAllVersionsInput = new Torvonix.Foundation.BusinessOrchestration.GenericServiceManagement.InputObjects.TerminateAllVersionsInput
                    {
                        Object = Checklist,
                        IgnoreLastServiceId = true
                    };
                    // The returned checklist replaces the local one, so callers see the terminated
                    // state.
                    Checklist = terminateAllVersionsInput.TerminateAllVersionsSync().Object as Torvonix.Foundation.BusinessObjects.Checklist;
                }
            }
        }


        /// <summary>
        /// Adds the given number of attributes to the Checklist entity type and keeps the returned
        /// collection for CheckListVersionAttributes.
        /// </summary>
        public void GenerateAttributes(int iNumberOfAttributes)
        {
            checklistVersionAttributes = EntityTypeScenario.AddEntityTypeAttributes("Checklist", iNumberOfAttributes);
        }
    }
}
