/*
 * Tests the static security helpers for users and roles. CreateUser adds an account under the
 * TESTDOMAIN prefix and refuses blank or repeated names. CreateTestUser and CreateRole return the
 * stored record when called again. AddUserToRole returns the user as it was before the call.
 * GetUser with no argument gives the account the tests run under, which must hold the
 * Administrators role.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.Security.Principal;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using TestScenarios.Others;
using Torvonix.Foundation.Security;

namespace TestScenarios.Tests
{
    [TestClass]
    public class SecurityScenarioTests
    {
        [TestMethod]
        public void CreateUserPutsTheUserInTheTestDomainAndRefusesABlankName()
        {
            string name = "user" + Utilities.GetUniqueKey();
            User user = SecurityScenario.CreateUser(name);

            Assert.AreEqual(@"TESTDOMAIN\" + name, user.UserAccount);
            Assert.AreEqual(user.Id, SecurityScenario.GetUser(user.UserAccount).Id);
            Assert.IsTrue(SecurityScenario.GetAllUsers().Any(u => u.Id == user.Id));
            // A whitespace-only name counts as blank and throws ArgumentNullException, while a
            // repeated name reaches the server and faults.
            Assert.ThrowsException<ArgumentNullException>(() => SecurityScenario.CreateUser(" "));
            Assert.ThrowsException<FaultException>(() => SecurityScenario.CreateUser(name));
        }

        [TestMethod]
        public void TheTestUserIsCreatedOnceAndDeleted()
        {
            User first = SecurityScenario.CreateTestUser();
            User second = SecurityScenario.CreateTestUser();
            Assert.AreEqual(first.Id, second.Id);

            SecurityScenario.DeleteTestUser();

            Assert.ThrowsException<FaultException>(() => SecurityScenario.GetUser(first.UserAccount));
            // Deleting a test user that no longer exists is expected to fault, not pass silently.
            Assert.ThrowsException<FaultException>(() => SecurityScenario.DeleteTestUser());
        }

        [TestMethod]
        public void RolesAreCreatedOnceAndAMissingRoleIsNull()
        {
            Role role = SecurityScenario.CreateRole();
            // StringAssert.StartsWith takes the value first, so the generated role name must begin
            // with GenRole_.
            StringAssert.StartsWith(role.Name, "GenRole_");

            string name = "Role" + Utilities.GetUniqueKey();
            Role listed = SecurityScenario.CreateRole(name, "list@example.org");
            // A repeated name returns the first role unchanged, and the second distribution list
            // is ignored.
            Role again = SecurityScenario.CreateRole(name, "other@example.org");
            Assert.AreEqual(listed.Id, again.Id);
            Assert.AreEqual("list@example.org", again.DistributionList);

            // Unlike GetUser, a missing role yields null instead of a fault.
            Assert.IsNull(SecurityScenario.GetRole("no such role"));
        }

        [TestMethod]
        public void TheCurrentAccountIsAnAdministrator()
        {
            User current = SecurityScenario.GetUser();

            Assert.AreEqual(WindowsIdentity.GetCurrent().Name, current.UserAccount);
            Assert.IsTrue(current.Roles.Any(r => r.Name == "Administrators"));
        }

        [TestMethod]
        public void AddUserToRoleAddsTheRoleOnce()
        {
            User user = SecurityScenario.CreateUser("user" + Utilities.GetUniqueKey());
            Role role = SecurityScenario.CreateRole();

            // The returned user reflects the state before the change, so it has no roles yet; the
            // second call with the same role must not add a second entry.
            User before = SecurityScenario.AddUserToRole(role, user);
            Assert.AreEqual(0, before.Roles.Count);
            User after = SecurityScenario.AddUserToRole(role, user);

            Assert.AreEqual(role.Id, after.Roles.Single().Id);
            Assert.AreEqual(1, SecurityScenario.GetUser(user.UserAccount).Roles.Count);
        }
    }
}
