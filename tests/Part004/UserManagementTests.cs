/*
 * Tests logging on with UserManager and the way a permission control follows the logged-on user. A
 * shared helper adds three users, with SHA-256 hex hashes as the stored passwords, and forces the
 * dealer on at the start. Controls are registered after that, pick up the current user's entry at
 * once, and stop following user changes once deregistered.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using RalvoLix.UserManagement;
using Xunit;
using Roles = RalvoLix.UserManagement.UserManager.UserRoles;

namespace Tests.Part004
{
    public class UserManagementTests
    {
        /// <summary>
        /// Produces the lowercase hex form in which the test stores passwords.
        /// </summary>
        private static string Sha256(string text)
        {
            using (SHA256 sha = SHA256.Create())
                return BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", "").ToLowerInvariant();
        }

        private static UserManager CreateManagerWithDealerLoggedOn(out User changedTo)
        {
            UserManager manager = new UserManager();
            manager.AddUser(new User("DEALER", Roles.DEALER, ""));
            // The second role given here is the distributor's dependent role, DEALER.
            manager.AddUser(new User("DISTRIBUTOR", Roles.DISTRIBUTOR, Roles.DEALER, Sha256("distri-test")));
            manager.AddUser(new User("MANUFACTURER", Roles.MANUFACTURER, Sha256("manu-test")));
            User last = null;
            // The handler is attached before the forced logon so that the event's user can be
            // captured and returned.
            manager.CurrentAuthenticatedUserChanged += (s, u) => last = u;
            manager.ForceAuthenticatedUser(manager.GetUserByRole(Roles.DEALER));
            changedTo = last;
            return manager;
        }

        [Fact]
        public void LogOn_DealerAtStart_RightPasswordSwitches_WrongPasswordRefused()
        {
            UserManager manager = CreateManagerWithDealerLoggedOn(out User atStart);
            Assert.Equal("DEALER", atStart.UserName);
            Assert.Equal(Roles.DEALER, manager.CurrentAuthenticatedUser.UserRole);
            // No OEM user was added, so the lookup returns null.
            Assert.Null(manager.GetUserByRole(Roles.OEM));

            Assert.False(manager.AuthenticateUser("MANUFACTURER", "wrong"));
            Assert.False(manager.AuthenticateUser("MANUFACTURER", ""));
            // An unknown user name is refused even when it is paired with a valid password.
            Assert.False(manager.AuthenticateUser("NOBODY", "manu-test"));
            // None of the failed attempts changed the logged-on user.
            Assert.Equal(Roles.DEALER, manager.CurrentAuthenticatedUser.UserRole);

            Assert.True(manager.AuthenticateUser("MANUFACTURER", "manu-test"));
            Assert.Equal(Roles.MANUFACTURER, manager.CurrentAuthenticatedUser.UserRole);

            // The dealer is stored without a hash: only an empty password logs it on.
            Assert.False(manager.AuthenticateUser("DEALER", "x"));
            Assert.True(manager.AuthenticateUser("DEALER", ""));
        }

        [Fact]
        public void RegisteredControl_FollowsUser_ThroughOwnOrDependentRole()
        {
            UiThread.Run(() =>
            {
                UserManager manager = CreateManagerWithDealerLoggedOn(out _);
                Ranges dealerRange = new Ranges { Minimum = 10, Maximum = 20 };
                UserControlPermissions control = new UserControlPermissions();
                control.UserPermissionsList.Add(new UserPermission { UserRole = Roles.DEALER, UserPermissions = Permissions.OPERATIONAL_READ, UserRange = dealerRange });
                control.UserPermissionsList.Add(new UserPermission { UserRole = Roles.EMPLOYEE, UserPermissions = Permissions.OPERATIONAL_READWRITE });
                Panel panel = new Panel();
                panel.Controls.Add(control);
                Form form = new Form();
                form.Controls.Add(panel);
                int changes = 0;
                control.PermissionChanged += (s, e) => changes++;

                // Registration walks the nested controls and applies the dealer's entry right
                // away, range included.
                manager.RegisterAllUserPermissionControls(form.Controls);
                Assert.Equal(Permissions.OPERATIONAL_READ, control.CurrentPermissions);
                // The control must hold the very range object from the permission list, not a copy
                // of it.
                Assert.Same(dealerRange, control.CurrentValueRange);

                // A distributor has no entry of its own and gets the one of its dependent role.
                Assert.True(manager.AuthenticateUser("DISTRIBUTOR", "distri-test"));
                Assert.Equal(Permissions.OPERATIONAL_READ, control.CurrentPermissions);

                // A role the list does not name is not limited.
                manager.ForceAuthenticatedUser(manager.GetUserByRole(Roles.MANUFACTURER));
                Assert.Equal(Permissions.All, control.CurrentPermissions);
                // Registration and two logons give three steps but only two expected changes,
                // which fits the distributor step leaving OPERATIONAL_READ as it was.
                Assert.Equal(2, changes);

                manager.DeRegisterAllUserPermissionControls(form.Controls);
                manager.ForceAuthenticatedUser(manager.GetUserByRole(Roles.DEALER));
                // After deregistration a user switch no longer touches the control, so it keeps
                // Permissions.All.
                Assert.Equal(Permissions.All, control.CurrentPermissions);
                form.Dispose();
            });
        }
    }
}
