using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace RalvoLix.UserManagement
{
    /// <summary>
    /// User control whose permissions and value range follow the logged on user, through the
    /// entries of UserPermissionsList.
    /// </summary>
    public class UserControlPermissions : UserControl, IPermissions
    {
        private Permissions _currentPermissions = Permissions.All;

        public event EventHandler PermissionChanged;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual Permissions CurrentPermissions
        {
            get { return _currentPermissions; }
            set
            {
                if (value != _currentPermissions)
                {
                    _currentPermissions = value;
                    RaisePermissionChangedEvent(this, EventArgs.Empty);
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public List<UserPermission> UserPermissionsList { get; } = new List<UserPermission>();

        public Ranges CurrentValueRange { get; set; }

        protected void RaisePermissionChangedEvent(object sender, EventArgs e)
        {
            PermissionChanged?.Invoke(sender, e);
        }

        /// <summary>
        /// Applies the entry for the user's own role, else the one for its dependent role. A user
        /// that no entry names gets all permissions and keeps the current range.
        /// </summary>
        public void ChangeUser(object sender, User user)
        {
            if (user == null)
                return;

            UserPermission permission = UserPermissionsList.FirstOrDefault(p => p.UserRole == user.UserRole)
                ?? UserPermissionsList.FirstOrDefault(p => user.HasRole(p.UserRole));

            if (permission == null)
            {
                CurrentPermissions = Permissions.All;
                return;
            }

            CurrentValueRange = permission.UserRange;
            CurrentPermissions = permission.UserPermissions;
        }
    }
}
