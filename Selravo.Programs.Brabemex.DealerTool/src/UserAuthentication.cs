/*
 * Registers three fixed accounts with the base user manager, DISTRIBUTOR also carrying the DEALER
 * role, then logs a user in with no password check. At design time the user comes from the OEM
 * role, otherwise from the DEALER role.
 */
using System.ComponentModel;

using RalvoLix.UserManagement;

namespace Selravo.Programs.Brabemex.DealerTool
{
    public class UserAuthentication : UserManager
    {
        public UserAuthentication() : base()
        {
            // Add default user
            // configure role dependencys
            // add passwords (SHA256)
            this.AddUser(
                new User("DEALER",
                UserManager.UserRoles.DEALER,
                "")
                );

            this.AddUser(
                new User("DISTRIBUTOR",
                UserManager.UserRoles.DISTRIBUTOR,
                UserManager.UserRoles.DEALER,
                "<DISTRIBUTOR_PASSWORD_SHA256>")
                );
            this.AddUser(
                new User("MANUFACTURER",
                UserManager.UserRoles.MANUFACTURER,
                "<MANUFACTURER_PASSWORD_SHA256>")
                );

            // UsageMode is Designtime when a visual designer builds the object, not when the
            // application runs.
            if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
            {
                this.ForceAuthenticatedUser(this.GetUserByRole(UserManager.UserRoles.OEM));
            }
            else
            {
                // Automatic login the Dealer user
                this.ForceAuthenticatedUser(this.GetUserByRole(UserManager.UserRoles.DEALER));
            }

        }

  }
}
