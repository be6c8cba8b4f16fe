// Stand-in for the platform's server: users, roles and who holds which role.
namespace Torvonix.Foundation.Server
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Torvonix.Foundation.Security;

    /// <summary>
    /// The security services. A user refers to its roles by Id.
    /// </summary>
    internal static class SecurityServer
    {
        /// <summary>
        /// Creates a user; an account that is taken is refused.
        /// </summary>
        internal static User CreateUser(User user)
        {
            lock (Store.Gate)
            {
                if (FindUser(user.UserAccount) != null)
                {
                    throw Store.Fault("10001", string.Format("User {0} already exists", user.UserAccount));
                }

                user = Store.Copy(user);
                user.Roles = user.Roles ?? new RoleCollection();
                return Read(Store.Insert(user));
            }
        }

        /// <summary>
        /// The user of that account, with its roles.
        /// </summary>
        internal static User GetUser(string userAccount)
        {
            User user = FindUser(userAccount);
            if (user == null)
            {
                throw Store.NotFound("User", userAccount);
            }

            return Read(user);
        }

        /// <summary>
        /// All users, with their roles.
        /// </summary>
        internal static UserCollection GetAllUsers()
        {
            UserCollection users = new UserCollection();
            foreach (User user in Store.All<User>())
            {
                users.Add(Read(user));
            }

            return users;
        }

        /// <summary>
        /// The role under that name.
        /// </summary>
        internal static Role GetRole(string name)
        {
            return (Role)GenericServer.Plain(Store.GetByName(typeof(Role), name));
        }

        /// <summary>
        /// Gives each user each role that it does not hold yet.
        /// </summary>
        internal static void AddRoles(IEnumerable<User> users, IEnumerable<Role> roles)
        {
            lock (Store.Gate)
            {
                foreach (User user in users)
                {
                    GenericServer.Change(GetUser(user.UserAccount), stored =>
                    {
                        foreach (Role role in roles)
                        {
                            Role held = Store.Get<Role>(role.Id);
                            if (stored.Roles.All(r => r.Id != held.Id))
                            {
                                stored.Roles.Add(held);
                            }
                        }
                    });
                }
            }
        }

        /// <summary>
        /// The stored user of an account, or null.
        /// </summary>
        private static User FindUser(string userAccount)
        {
            return Store.All<User>().FirstOrDefault(u => string.Equals(u.UserAccount, userAccount, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The user with the roles that are still stored, as they are now.
        /// </summary>
        private static User Read(User user)
        {
            RoleCollection roles = new RoleCollection();
            foreach (Role role in Store.All<Role>().Where(r => user.Roles.Any(h => h.Id == r.Id)))
            {
                roles.Add(role);
            }

            user.Roles = roles;
            return GenericServer.Plain(user);
        }
    }
}
