namespace RalvoLix.UserManagement
{
    /// <summary>
    /// The permissions and value range a control gives to one user role.
    /// </summary>
    public class UserPermission
    {
        public Permissions UserPermissions { get; set; }

        public Ranges UserRange { get; set; }

        public UserManager.UserRoles UserRole { get; set; }
    }
}
