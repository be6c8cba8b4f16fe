// Stand-in for the platform's SDK: users and roles.
namespace Torvonix.Foundation.Security
{
    using System.Collections.ObjectModel;
    using Torvonix.Foundation.BusinessObjects;

    /// <summary>
    /// A user of the platform, known by its account.
    /// </summary>
    public class User : Entity
    {
        /// <summary>Gets or sets the user name.</summary>
        public string UserName { get; set; }

        /// <summary>Gets or sets the account, DOMAIN\user.</summary>
        public string UserAccount { get; set; }

        /// <summary>Gets or sets the roles that the user holds.</summary>
        public RoleCollection Roles { get; set; }
    }

    /// <summary>
    /// A collection of users.
    /// </summary>
    public class UserCollection : Collection<User>
    {
    }

    /// <summary>
    /// A role.
    /// </summary>
    public class Role : Entity
    {
        /// <summary>Gets or sets the distribution list.</summary>
        public string DistributionList { get; set; }
    }

    /// <summary>
    /// A collection of roles.
    /// </summary>
    public class RoleCollection : Collection<Role>
    {
    }
}
