using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using RalvoLix.Helper;

namespace RalvoLix.UserManagement
{
    /// <summary>
    /// Holds the users of the program and the one that is logged on, and hands a change of user
    /// on to the registered permission controls.
    /// </summary>
    public class UserManager
    {
        public enum UserRoles
        {
            DEALER,
            DISTRIBUTOR,
            MANUFACTURER,
            OEM,
            ADMIN,
            FACTORY,
            GOD,
            EMPLOYEE,
            SUPERVISOR,
            admin,
            service
        }

        private readonly List<User> _users = new List<User>();

        /// <summary>
        /// Raised with the new user whenever the logged on user changes.
        /// </summary>
        public event EventHandler<User> CurrentAuthenticatedUserChanged;

        public User CurrentAuthenticatedUser { get; private set; }

        public IEnumerable<User> Users => _users.AsReadOnly();

        public UserManager()
        {
        }

        public void AddUser(User user)
        {
            _users.Add(user);
        }

        /// <summary>
        /// The first user with this role, or null when there is none.
        /// </summary>
        public User GetUserByRole(UserRoles role)
        {
            return _users.FirstOrDefault(u => u.UserRole == role);
        }

        /// <summary>
        /// Logs the user on without a password check.
        /// </summary>
        public void ForceAuthenticatedUser(User user)
        {
            CurrentAuthenticatedUser = user;
            TriggerAuthenticatdUserChangedEvent();
        }

        /// <summary>
        /// Logs the named user on when the password matches its stored SHA-256. A wrong name or
        /// password returns false and keeps the current user.
        /// </summary>
        public bool AuthenticateUser(string userName, string password)
        {
            User user = _users.FirstOrDefault(u => u.UserName == userName);
            if (user == null || !user.CheckPassword(password))
            {
                return false;
            }

            ForceAuthenticatedUser(user);
            return true;
        }

        public void TriggerAuthenticatdUserChangedEvent()
        {
            CurrentAuthenticatedUserChanged?.Invoke(this, CurrentAuthenticatedUser);
        }

        /// <summary>
        /// Binds every permission control in the collection (at any depth) to the user changes
        /// and applies the current user to it at once.
        /// </summary>
        public void RegisterAllUserPermissionControls(Control.ControlCollection controlCollection)
        {
            GUIHelper.RecursivelyIterateControls(controlCollection, control =>
            {
                if (control is UserControlPermissions permissionControl)
                {
                    // Removed first so that registering twice binds the control once.
                    CurrentAuthenticatedUserChanged -= permissionControl.ChangeUser;
                    CurrentAuthenticatedUserChanged += permissionControl.ChangeUser;
                    permissionControl.ChangeUser(this, CurrentAuthenticatedUser);
                }
            });
        }

        public void DeRegisterAllUserPermissionControls(Control.ControlCollection controlCollection)
        {
            GUIHelper.RecursivelyIterateControls(controlCollection, control =>
            {
                if (control is UserControlPermissions permissionControl)
                {
                    CurrentAuthenticatedUserChanged -= permissionControl.ChangeUser;
                }
            });
        }
    }
}
