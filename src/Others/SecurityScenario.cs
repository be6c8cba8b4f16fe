/*
 * Test helpers that create, look up and remove users and roles through synchronous security
 * service calls. User accounts are built as TESTDOMAIN\name from the class constants. Both
 * CreateTestUser and CreateOrReturnRole try a lookup first and create only when that lookup
 * throws, so any lookup failure counts as "not found". AddUserToRole reloads the user to check its
 * current roles before it adds a role.
 */
using System;
using System.Linq;
using System.Security.Principal;
using Torvonix.Foundation.BusinessObjects;
using Torvonix.Foundation.BusinessOrchestration.SecurityManagement.InputObjects;
using Torvonix.Foundation.BusinessOrchestration.SecurityManagement.OutputObjects;
using Torvonix.Foundation.Common;
using Torvonix.Foundation.Security;

namespace TestScenarios.Others
{
    /// <summary>
    ///  Class that contains methods for security management
    /// </summary>
    public static class SecurityScenario
    {
        public const string TestUser = "autotestsu";
        public const string TestUserDomain = "TESTDOMAIN";
        public const string TesUserPass = "<test-user-password>";

        public static User CreateUser(string userName)
        {
            // Whitespace-only names are rejected as well as null and empty ones, all with
            // ArgumentNullException.
            if (string.IsNullOrWhiteSpace(userName))
            {
                throw new ArgumentNullException("userName");
            }
            // For example, userName "tester" gives the account "TESTDOMAIN\tester".
            string userAccount = string.Format(@"{0}\{1}", TestUserDomain, userName);

            CreateUserInput createUserinput = new CreateUserInput()
            {
                User = new User()
                {
                    UserName = userName,
                    UserAccount = userAccount,
                    CreatedBy = WindowsIdentity.GetCurrent().Name,
                    CreatedOn = DateTime.Now,
                    ModifiedBy = WindowsIdentity.GetCurrent().Name,
                    ModifiedOn = DateTime.Now
                }
            };

            CreateUserOutput createUserOutput = createUserinput.CreateUserSync();

            return createUserOutput.User;
        }

        public static User CreateTestUser()
        {
            string userAccount = string.Format(@"{0}\{1}", TestUserDomain, TestUser);
            User testUser = null;
            
            try
            {
                // Any exception from the lookup leads to the create path, not only a missing user.
                // The created user always gets the display name "AutoTestUser1", whatever TestUser
                // holds.
                testUser = GetUser(userAccount);
            }
            catch
            {
                CreateUserInput createUserinput = new CreateUserInput()
                {
                    User = new User()
                    {
                        UserAccount = userAccount,
                        UserName = "AutoTestUser1"
                    }
                };

                CreateUserOutput createUserOutput = createUserinput.CreateUserSync();
                testUser = createUserOutput.User;
            }

            return testUser;
        }

        public static Role CreateRole()
        {
            // The GUID suffix gives each call a new role name.
            string roleName = "GenRole_" + Utilities.NewGuid();
            return CreateOrReturnRole(roleName);
        }

        public static Role CreateRole(string roleName, string distributionList)
        {
            return CreateOrReturnRole(roleName, distributionList);
        }

        public static Role GetRole(string roleName)
        {
            Role role = null;
            // Exceptions are swallowed, so null means the lookup failed for any reason.
            try
            {
                GetRoleByNameInput getRoleInput = new GetRoleByNameInput();
                getRoleInput.Name = roleName;
                role = getRoleInput.GetRoleByNameSync().Role;
            }
            catch
            {
            }
            return role;
        }

        public static User GetUser(string userAccount = null)
        {
            var user = new User();
            // With no argument, the account of the current Windows identity is looked up.
            if (userAccount == null)
            {
                user.UserAccount = WindowsIdentity.GetCurrent().Name;
            }
            else
            {
                user.UserAccount = userAccount;
            }

            GetUserByUserAccountInput getUserByUserAccountInput = new GetUserByUserAccountInput();
            getUserByUserAccountInput.UserAccount = user.UserAccount;
            // The service result replaces the local User, which only carried the account name into
            // the request.
            user = getUserByUserAccountInput.GetUserByUserAccountSync().User;
            return user;
        }

        public static UserCollection GetAllUsers()
        {
            GetAllUsersInput getAllUsersInput = new GetAllUsersInput();
            GetAllUsersOutput getAllUsersOutput = getAllUsersInput.GetAllUsersSync();
            return getAllUsersOutput.Users;
        }

        public static void DeleteTestUser()
        {
            string userAccount = string.Format(@"{0}\{1}", TestUserDomain, TestUser);
            User testUser = null;
            // This lookup has no try/catch, so a lookup failure propagates to the caller. The null
            // check only covers a service that returns null.
            testUser = GetUser(userAccount);
            if (testUser != null)
            {
                RemoveUserInput removeUserInput = new RemoveUserInput();
                removeUserInput.User = testUser;
                removeUserInput.RemoveUserSync();
            }
        }

        public static User AddUserToRole(Role role, User user)
        {
            User testUser = GetUser(user.UserAccount);
            // Role names are matched case-insensitively against the reloaded user's roles. The add
            // runs only when none match, so repeated calls do not assign the role twice.
            var rolesAssociated = testUser.Roles.Where(x => x.Name.Equals(role.Name,System.StringComparison.InvariantCultureIgnoreCase));
            if (rolesAssociated != null && rolesAssociated.Count() == 0)
            {
                //add role to user
                AddUsersToRoleInput addUsersToRole = new Torvonix.Foundation.BusinessOrchestration.SecurityManagement.InputObjects.AddUsersToRoleInput();
                addUsersToRole.Role = role;
                // The caller's user object is sent here, while the method returns testUser. That
                // object was loaded before the add, so its Roles do not show the new role.
                addUsersToRole.Users = new UserCollection { user };
                addUsersToRole.AddUsersToRoleSync();
            }

            return testUser;
        }

        #region Private Methods
        /// <summary>
        /// Looks the role up by name and returns it if found. On any exception it creates a role
        /// whose Name and Description are both roleName and whose DistributionList is the given
        /// value (null by default), then returns the created role.
        /// </summary>
        private static Role CreateOrReturnRole(string roleName,string distributionList=null)
        {
            Role role = null;
            try
            {
                GetRoleByNameInput getRole = new GetRoleByNameInput();
                getRole.Name = roleName;
                role = getRole.GetRoleByNameSync().Role;
            }
            catch
            {
                role = new Role();
                role.Description = roleName;
                role.Name = roleName;
                role.DistributionList = distributionList;
                CreateRoleInput createRoleInput = new CreateRoleInput();
                createRoleInput.Role = role;
                role = createRoleInput.CreateRoleSync().Role;
            }
            return role;
        }
        #endregion
    }
}
