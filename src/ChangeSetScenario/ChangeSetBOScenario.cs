using System;
using System.Linq;
using Torvonix.Foundation.BusinessObjects;
using Torvonix.Foundation.BusinessOrchestration.ChangeSetManagement.InputObjects;
using Torvonix.Foundation.BusinessOrchestration.GenericServiceManagement.InputObjects;
using Torvonix.Foundation.BusinessOrchestration.SecurityManagement.InputObjects;
using Torvonix.Foundation.Common.Base;
using Torvonix.Foundation.Security;
using TestScenarios.Others;


namespace TestScenarios.ChangeSetScenario
{
    /// <summary>
    /// ChangeSetBO Scenario
    /// </summary>
    public class ChangeSetBOScenario
    {
        #region Private Properties

        /// <summary>
        /// Holds the local draft until Setup, then the server copy returned by create, add-items
        /// and reload calls.
        /// </summary>
        private ChangeSet changeSetObject = null;
        private ChangeSetItemCollection changeSetItemCollection = null;
       
        Torvonix.Foundation.Security.User _User = null;
        Role _UserRole = null;
        Role _MissingRole = null;

        #endregion

        /// <summary>
        /// Indicates if this ChangeSet is a Template
        /// </summary>
        public bool IsTemplate { get; set; }

        /// <summary>
        /// Stores ChangeSet instance
        /// </summary>
        public ChangeSet ChangeSet
        {
            get { return changeSetObject; }
            set
            {
                changeSetObject = value;
            }
        }

        /// <summary>
        /// Should use the Name Generator to create Change Set Names?
        /// </summary>
        public bool UseNameGenerator { get; set; }

        /// <summary>
        /// Number of Checklists that are going to be created for the Change Set
        /// </summary>
        public int NumberOfChangeSetItems { get; set; }

        /// <summary>
        /// Stores the ChangeSet Attributes
        /// </summary>
        public AttributeCollection ChangeSetAttributes { get; set; }

        /// <summary>
        /// Owner of created roles
        /// </summary>
        public Torvonix.Foundation.Security.User User
        {
            get
            {
                // The user and both roles are created together on first access of any of the three
                // properties; if creation fails, the field stays null and each later access
                // retries.
                if (_User == null)
                    CreateUserAndRoles();
                return _User;
            }
        }

        /// <summary>
        /// Role existing in the user
        /// </summary>
        public Role UserRole
        {
            get
            {
                if (_UserRole == null)
                    CreateUserAndRoles();
                return _UserRole;
            }
        }

        /// <summary>
        /// Role not existing in the user
        /// </summary>
        public Role MissingRole
        {
            get
            {
                if (_MissingRole == null)
                    CreateUserAndRoles();
                return _MissingRole;
            }
        }

        /// <summary>
        /// Return the initial Change Set Items collection passed by parameter to the scenario
        /// </summary>
        public ChangeSetItemCollection InitialChangeSetItems
        {
            get { return changeSetItemCollection; }
        }

        /// <summary>
        /// ChangeSetBO constructor
        /// </summary>
        public ChangeSetBOScenario()
        {
            // Ensures Option1 exists in the ChangeSetType lookup table before it is used as the
            // default Type below.
            LookupTableScenario.AddLookupTableValues("ChangeSetType", "Option1", "Option2");

            UseNameGenerator = true;
            changeSetObject= new ChangeSet
            {
                MakeEffectiveOnApproval = true,

                Type = "Option1",

                ApprovalRole = SecurityScenario.GetRole("Administrators")

            };

            //Change Set Collections
            changeSetItemCollection = new ChangeSetItemCollection();
        }

        /// <summary>
        /// Takes the current Windows account as DOMAIN\name and keeps the part after the backslash
        /// as user name; with no backslash, IndexOf gives -1 and the whole account is used. All
        /// failures are swallowed, leaving any unset fields null.
        /// </summary>
        internal virtual void CreateUserAndRoles()
        {
            try
            {
                //Get the user account -> Format domain\username
                string userAccount = System.Security.Principal.WindowsIdentity.GetCurrent().Name;
                //Get the user name
                string userName = userAccount.Substring(userAccount.IndexOf('\\') + 1);
                _User = new Torvonix.Foundation.Security.User { UserAccount = userAccount, UserName = userName };

                //try retrieving the user first
                try
                {
                    // Replaces the local user with the server copy when it exists; otherwise the
                    // local one keeps Id 0, which triggers creation below.
                    _User = new GetUserByUserAccountInput { UserAccount = userAccount }.GetUserByUserAccountSync().User;
                }
                catch (Exception)
                {
                    //user doesnt exist do nothing
                }

                //verify if user was already created
                if (_User.Id == 0)
                {
                    //create if doesnt exist
                    var createUser = new Torvonix.Foundation.BusinessOrchestration.SecurityManagement.InputObjects.CreateUserInput { User = _User }.CreateUserSync();
                    //change user to the user created
                    _User = createUser.User;
                }

                // adding roles to the user
                _UserRole = new Role { Name = "ApproveRoleOnUser_" + Utilities.NewGuid() };
                _UserRole.Description = _UserRole.Name;

                try
                {
                    // Role names carry a new GUID, so a create failure falls back to looking the
                    // role up by the same name.
                    _UserRole = new CreateRoleInput { Role = _UserRole }.CreateRoleSync().Role;
                }
                catch (Exception)
                {
                    _UserRole = new GetRoleByNameInput { Name = _UserRole.Name }.GetRoleByNameSync().Role;
                }

                var roleColl = new RoleCollection { _UserRole };

                // This role is created but deliberately never added to the user, so tests can
                // check approval by someone lacking the role.
                _MissingRole = new Role { Name = "ApproveRoleNotOnUser_" + Utilities.NewGuid() };
                _MissingRole.Description = _MissingRole.Name;

                try
                {
                    _MissingRole = new CreateRoleInput { Role = _MissingRole }.CreateRoleSync().Role;
                }
                catch (Exception)
                {
                    _MissingRole = new GetRoleByNameInput { Name = _MissingRole.Name }.GetRoleByNameSync().Role;
                }

                // Only UserRole is granted; the security cache is then invalidated so the new
                // grant takes effect immediately.
                new AddRolesToUserInput { User = _User, Roles = roleColl }.AddRolesToUserSync();

                new InvalidateSecurityCacheInput().InvalidateSecurityCacheSync();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Only runs if the user was initialised; the properties used below do not then trigger a
        /// new creation. The user itself is kept, and each role removal fails independently without
        /// stopping the other.
        /// </summary>
        internal virtual void DeleteUserAndRoles()
        {
            if (_User != null)
            {
                try
                {
                    try
                    {
                        if (User != null)
                        {
                            try
                            {
                                // The user is not removed as it would remove the user from all ChangeSetApprovals if this has the existing ChangeSetApproval
                            }
                            catch (Exception)
                            {
                                //could not delete user, perhaps the user was deleted
                            }
                        }
                        if (UserRole != null)
                        {
                            try
                            {
                                new Torvonix.Foundation.BusinessOrchestration.SecurityManagement.InputObjects.RemoveRoleInput { Role = UserRole }.RemoveRoleSync();
                            }
                            catch (Exception)
                            {
                                //could not delete role, perhaps the user was deleted
                            }
                        }

                        if (MissingRole != null)
                        {
                            try
                            {
                                new Torvonix.Foundation.BusinessOrchestration.SecurityManagement.InputObjects.RemoveRoleInput { Role = MissingRole }.RemoveRoleSync();
                            }
                            catch (Exception)
                            {
                                //could not delete role, perhaps the user was deleted
                            }
                        }
                    }
                    finally
                    {
                    }
                }
                catch
                {
                    //could not delete roles/user
                }
            }
        }

        /// <summary>
        /// Sets up environment with an Active Change Set, Save it, Reload it from server
        /// </summary>
        public void Setup()
        {
            // Blank names get a unique generated name so repeated runs don't collide.
            if (string.IsNullOrWhiteSpace(changeSetObject.Name))
            {
                changeSetObject.Name = string.Format("Z_Automatic_Created_Test_ChangeSet_{0}", Utilities.GetUniqueKey());
            }
            // An empty description is replaced because mandatory descriptions otherwise raise
            // unhandled exceptions.
            if (changeSetObject.Description == null || changeSetObject.Description.Equals(string.Empty))
            {
                //Mandatory descriptions will cause unhandled exceptions on the BOScenarios or the client
                //We need to set it to something
                changeSetObject.Description = "ChangeSet Description " + Utilities.NewGuid();
            }

            //Create ChangeSet object
            if (IsTemplate)
            {
                var createInput = new CreateChangeSetTemplateInput
                {
                    ChangeSet = changeSetObject
                };
                changeSetObject = createInput.CreateChangeSetTemplateSync().ChangeSet;
            }
            else
            {
                var createInput = new CreateChangeSetInput
                {
                    ChangeSet = changeSetObject
                };
                changeSetObject = createInput.CreateChangeSetSync().ChangeSet;
            }

            // If no Change Set Items were added manually create them
            if (!IsTemplate)
            {
                // Generated checklists are only made when no items were added manually and a
                // positive count was requested; templates never get items.
                if (changeSetItemCollection.Count == 0 && NumberOfChangeSetItems > 0)
                {
                    if (changeSetObject.ChangeSetItemsCollection == null ||
                        changeSetObject.ChangeSetItemsCollection.Count < NumberOfChangeSetItems)
                    {
                        changeSetObject.ChangeSetItemsCollection = changeSetObject.ChangeSetItemsCollection ?? new ChangeSetItemCollection();
                        for (int i = 0; i < NumberOfChangeSetItems; i++)
                        {
                            // Each checklist is created inside this change set, so it is recorded
                            // in the server-side collection; the item added below only updates the
                            // local copy.
                            ChecklistScenario.ChecklistScenario checklistScenario =
                                new ChecklistScenario.ChecklistScenario
                                {
                                    ChecklistItemCol = new ChecklistItemCollection()
                                    {
                                        new ChecklistItem {Name = "AAAaaa"}
                                    },
                                    ChangeSet = changeSetObject
                                };
                            checklistScenario.Setup();

                            changeSetObject.ChangeSetItemsCollection.Add(
                                new ChangeSetItem()
                                {
                                    ObjectId = checklistScenario.Checklist.Id,
                                    Name = checklistScenario.Checklist.Name,
                                    ObjectType = "Checklist",
                                    ObjectVersion = checklistScenario.Checklist.Version
                                });

                        }
                    }
                    // Exposes the server items through InitialChangeSetItems.
                    changeSetItemCollection = changeSetObject.ChangeSetItemsCollection;
                }
                else
                {
                    //Update member for attached ChangeSet Items
                    if (changeSetItemCollection != null && changeSetItemCollection.Count > 0)
                    {
                        var addChangeSetItemInput = new AddChangeSetItemsInput
                        {
                            ChangeSet = changeSetObject,
                            ChangeSetItems = changeSetItemCollection
                        };
                        // Manually added items are attached in one call after creation, because
                        // the change set must exist on the server first.
                        changeSetObject = addChangeSetItemInput.AddChangeSetItemsSync().ChangeSet;
                    }
                }
            }

            // Reload ChangeSet since one or more objects are created and add them to the changeSet
            ReloadAllChangeSetData();
        }

        /// <summary>
        /// Tears down this scenario. Requests for the ChangeSet to be terminated on the server
        /// </summary>
        public void TearDown()
        {
            // Reloads first so the state checks below use the current server state, not a stale
            // copy.
            ReloadChangeSet();

            if (changeSetObject != null
                && changeSetObject.Id > 0
                && changeSetObject.UniversalState != UniversalState.Terminated)
            {
                // A change set waiting approval cannot be terminated directly, so it is rejected
                // instead; the current user is first given the approval role, or MissingRole when
                // none is set, so the rejection is authorised.
                if (changeSetObject.SystemState == ChangeSetSystemState.WaitingApproval)
                {
                    //this needs to be reject in order to Terminate
                    try
                    {
                        AddUserToRole(changeSetObject.ApprovalRole ?? MissingRole,
                            System.Security.Principal.WindowsIdentity.GetCurrent().Name);
                    }
                    catch { }
                    changeSetObject = new RejectChangeSetInput
                    {
                        ChangeSet = changeSetObject,
                        IgnoreLastServiceId = true

                    }.RejectChangeSetSync().ChangeSet;
                }
                else
                {
                    changeSetObject = new TerminateChangeSetInput
                    {
                        ChangeSet = changeSetObject,
                        IgnoreLastServiceId = true
                    }.TerminateChangeSetSync().ChangeSet;
                }
            }

            // Role cleanup runs after the change set is closed, and its failures never fail the
            // teardown.
            try
            {
                //Remove the created Roles
                DeleteUserAndRoles();
            }
            catch
            {
                // Don't have the permission to remove roles outside this scenario. Ignore exception.
            }
        }

        /// <summary>
        /// Generate Attributes for testing
        /// </summary>
        public void GenerateAttributes()
        {
            ChangeSetAttributes = EntityTypeScenario.AddEntityTypeAttributes("ChangeSet", 3);
        }

        /// <summary>
        /// Add a set of ChangeSet items to be attached in the creation of the ChangeSet
        /// </summary>
        public void AddChangeSetItem(ChangeSetItem changeSetItem)
        {
            changeSetItemCollection.Add(changeSetItem);
        }

        /// <summary>
        /// Adds the change set items collection
        /// </summary>
        /// <param name="changeSetItems">The change set items.</param>
        public void AddChangeSetItems(ChangeSetItemCollection changeSetItems)
        {
            foreach (ChangeSetItem changeSetItem in changeSetItems)
            {
                changeSetItemCollection.Add(changeSetItem);
            }
        }

        /// <summary>
        /// Request the ChangeSet without reloading any relation or attribute
        /// </summary>
        public void ReloadChangeSet()
        {
            ReloadChangeSet(false, false, false);
        }

        /// <summary>
        /// Request the ChangeSet reloading all relations and attributes
        /// </summary>
        public void ReloadAllChangeSetData()
        {
            this.ReloadChangeSet(loadRelations: true, loadAttributes: true, loadStateModels: true);
        }

        /// <summary>
        /// Requests the Change Set from server
        /// </summary>
        /// <param name="loadRelations">Should load relations?</param>
        /// <param name="loadAttributes">Should load attributes?</param>
        /// <param name="loadStateModels">Should load state models?</param>
        public void ReloadChangeSet(bool loadRelations, bool loadAttributes, bool loadStateModels)
        {
            if (ChangeSet != null && ChangeSet.Id > 0)
            {
                // Only one level of relations is loaded here; the optional loads below add
                // attributes, relations and state models in that order, each replacing ChangeSet.
                var getObjInput = new GetObjectByIdInput()
                {
                    Id = ChangeSet.Id,
                    Type = new ChangeSet(),
                    //retrieve one level of relations, theses can be changed in prop changeset
                    LevelsToLoad = 1
                };
                ChangeSet = (ChangeSet)getObjInput.GetObjectByIdSync().Instance;

                if (loadAttributes)
                {
                    ChangeSet = new LoadChangeSetAttributesInput { ChangeSet = ChangeSet }.LoadChangeSetAttributesSync().ChangeSet;
                }

                if (loadRelations)
                {
                    ChangeSet = new LoadChangeSetRelationsInput { ChangeSet = ChangeSet }.LoadChangeSetRelationsSync().ChangeSet;
                }

                if (loadStateModels)
                {
                    ChangeSet = new LoadChangeSetStateModelsInput { ChangeSet = ChangeSet }.LoadChangeSetStateModelsSync().ChangeSet;
                }
            }
        }

        /// <summary>
        /// Helper Function to ADD a New User to a Role
        /// </summary>
        /// <param name="role"></param>
        /// <param name="userName"></param>
        public void AddUserToRole(Role role, string userName)
        {
            // A null role does nothing. The user is looked up by the full account and created if
            // missing.
            if (role != null)
            {
                //Create the UserName object
                string nameWithoutDomain = userName.Substring(userName.IndexOf('\\') + 1);
                Torvonix.Foundation.Security.User myUser = new Torvonix.Foundation.Security.User { UserAccount = userName, UserName = nameWithoutDomain };

                Torvonix.Foundation.Security.User user = null;

                try
                {
                    //try retrieving the user first
                    var output = new Torvonix.Foundation.BusinessOrchestration.SecurityManagement.InputObjects.GetUserByUserAccountInput
                    {
                        UserAccount = userName
                    }.GetUserByUserAccountSync();
                    user = output.User;
                }
                catch (Exception)
                {
                    //user doenst exists do nothing
                }

                if (user == null)
                {
                    //create if doesnt exist
                    var output = new Torvonix.Foundation.BusinessOrchestration.SecurityManagement.InputObjects.CreateUserInput
                    {
                        User = myUser
                    }.CreateUserSync();
                    myUser = output.User;
                }
                else
                {
                    myUser = user;
                }

                // Make sure that the roles are retrieved from the Global namespace
                role = SecurityScenario.GetRole(role.Name);

                new Torvonix.Foundation.BusinessOrchestration.SecurityManagement.InputObjects.AddRolesToUserInput
                {
                    User = myUser,
                    Roles = new RoleCollection {role}
                }.AddRolesToUserSync();

                // Invalidating the cache makes the new role grant visible to the following calls.
                new Torvonix.Foundation.BusinessOrchestration.SecurityManagement.InputObjects.InvalidateSecurityCacheInput().InvalidateSecurityCacheSync();
            }
        }

        /// <summary>
        /// Invoke the RequestApproval ChangeSet Method
        /// </summary>
        public void RequestApproval()
        {
            // Update data
            this.ReloadAllChangeSetData();
            var requestChangeSetApproval = new RequestChangeSetApprovalInput
            {
                ChangeSet = this.ChangeSet
            };

            requestChangeSetApproval.RequestChangeSetApprovalSync();
            // Update data
            this.ReloadAllChangeSetData();
        }

        /// <summary>
        /// Invoke the ApproveChangeSet ChangeSet Method. If approveAllItemsAutomatically is true, the items are approved before approving the ChangeSet
        /// </summary>
        public void ApproveChangeSet(bool approveAllItemsAutomatically)
        {
            // Update data
            this.ReloadAllChangeSetData();
            if (approveAllItemsAutomatically)
            {
                // Items are approved one by one from a fresh reload, and the change set is
                // reloaded again before approval so it sees the item states.
                foreach (ChangeSetItem item in this.ChangeSet.ChangeSetItemsCollection)
                {
                    new ApproveChangeSetItemInput { ChangeSetItem = item }.ApproveChangeSetItemSync();
                }
            }

            // Update data
            this.ReloadAllChangeSetData();
            var approveChangeSet = new ApproveChangeSetInput
            {
                ChangeSet = this.ChangeSet
            };
            approveChangeSet.ApproveChangeSetSync();
            // Update data
            this.ReloadAllChangeSetData();
        }

        /// <summary>
        /// Invoke the ApproveChangeSet. Without approving the ChangeSet items.
        /// </summary>
        public void ApproveChangeSet()
        {
            ApproveChangeSet(false);
        }
    }
}
