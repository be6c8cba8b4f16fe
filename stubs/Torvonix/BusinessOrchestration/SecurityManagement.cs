// Stand-in for the platform's SDK: the security service calls, handed to the in-process server.
namespace Torvonix.Foundation.BusinessOrchestration.SecurityManagement.OutputObjects
{
    using Torvonix.Foundation.Security;

    /// <summary>The answer of CreateUser.</summary>
    public class CreateUserOutput
    {
        /// <summary>Gets or sets the user.</summary>
        public User User { get; set; }
    }

    /// <summary>The answer of GetUserByUserAccount.</summary>
    public class GetUserByUserAccountOutput
    {
        /// <summary>Gets or sets the user.</summary>
        public User User { get; set; }
    }

    /// <summary>The answer of GetAllUsers.</summary>
    public class GetAllUsersOutput
    {
        /// <summary>Gets or sets the users.</summary>
        public UserCollection Users { get; set; }
    }

    /// <summary>The answer of CreateRole.</summary>
    public class CreateRoleOutput
    {
        /// <summary>Gets or sets the role.</summary>
        public Role Role { get; set; }
    }

    /// <summary>The answer of GetRoleByName.</summary>
    public class GetRoleByNameOutput
    {
        /// <summary>Gets or sets the role.</summary>
        public Role Role { get; set; }
    }

    /// <summary>The answer of a service that hands back nothing.</summary>
    public class SecurityOutput { }
}

namespace Torvonix.Foundation.BusinessOrchestration.SecurityManagement.InputObjects
{
    using Torvonix.Foundation.BusinessOrchestration.SecurityManagement.OutputObjects;
    using Torvonix.Foundation.Security;
    using Torvonix.Foundation.Server;

    /// <summary>Creates a user.</summary>
    public class CreateUserInput
    {
        /// <summary>Gets or sets the user.</summary>
        public User User { get; set; }

        /// <summary>Sends the call.</summary>
        public CreateUserOutput CreateUserSync()
        {
            return new CreateUserOutput { User = SecurityServer.CreateUser(this.User) };
        }
    }

    /// <summary>Gets a user by its account.</summary>
    public class GetUserByUserAccountInput
    {
        /// <summary>Gets or sets the account.</summary>
        public string UserAccount { get; set; }

        /// <summary>Sends the call.</summary>
        public GetUserByUserAccountOutput GetUserByUserAccountSync()
        {
            return new GetUserByUserAccountOutput { User = SecurityServer.GetUser(this.UserAccount) };
        }
    }

    /// <summary>Gets all users.</summary>
    public class GetAllUsersInput
    {
        /// <summary>Sends the call.</summary>
        public GetAllUsersOutput GetAllUsersSync()
        {
            return new GetAllUsersOutput { Users = SecurityServer.GetAllUsers() };
        }
    }

    /// <summary>Takes a user out of the store.</summary>
    public class RemoveUserInput
    {
        /// <summary>Gets or sets the user.</summary>
        public User User { get; set; }

        /// <summary>Sends the call.</summary>
        public SecurityOutput RemoveUserSync()
        {
            Store.Remove(typeof(User), this.User.Id);
            return new SecurityOutput();
        }
    }

    /// <summary>Creates a role.</summary>
    public class CreateRoleInput
    {
        /// <summary>Gets or sets the role.</summary>
        public Role Role { get; set; }

        /// <summary>Sends the call.</summary>
        public CreateRoleOutput CreateRoleSync()
        {
            return new CreateRoleOutput { Role = GenericServer.Create(this.Role) };
        }
    }

    /// <summary>Gets a role by its name.</summary>
    public class GetRoleByNameInput
    {
        /// <summary>Gets or sets the name.</summary>
        public string Name { get; set; }

        /// <summary>Sends the call.</summary>
        public GetRoleByNameOutput GetRoleByNameSync()
        {
            return new GetRoleByNameOutput { Role = SecurityServer.GetRole(this.Name) };
        }
    }

    /// <summary>Takes a role out of the store.</summary>
    public class RemoveRoleInput
    {
        /// <summary>Gets or sets the role.</summary>
        public Role Role { get; set; }

        /// <summary>Sends the call.</summary>
        public SecurityOutput RemoveRoleSync()
        {
            Store.Remove(typeof(Role), this.Role.Id);
            return new SecurityOutput();
        }
    }

    /// <summary>Gives users a role.</summary>
    public class AddUsersToRoleInput
    {
        /// <summary>Gets or sets the role.</summary>
        public Role Role { get; set; }

        /// <summary>Gets or sets the users.</summary>
        public UserCollection Users { get; set; }

        /// <summary>Sends the call.</summary>
        public SecurityOutput AddUsersToRoleSync()
        {
            SecurityServer.AddRoles(this.Users, new[] { this.Role });
            return new SecurityOutput();
        }
    }

    /// <summary>Gives a user roles.</summary>
    public class AddRolesToUserInput
    {
        /// <summary>Gets or sets the user.</summary>
        public User User { get; set; }

        /// <summary>Gets or sets the roles.</summary>
        public RoleCollection Roles { get; set; }

        /// <summary>Sends the call.</summary>
        public SecurityOutput AddRolesToUserSync()
        {
            SecurityServer.AddRoles(new[] { this.User }, this.Roles);
            return new SecurityOutput();
        }
    }

    /// <summary>Drops the server's cached security data; the stand-in keeps none.</summary>
    public class InvalidateSecurityCacheInput
    {
        /// <summary>Sends the call.</summary>
        public SecurityOutput InvalidateSecurityCacheSync()
        {
            return new SecurityOutput();
        }
    }
}
