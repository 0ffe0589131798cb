using System;
using System.Security.Cryptography;
using System.Text;

namespace RalvoLix.UserManagement
{
    /// <summary>
    /// A user that can log on. Only the SHA-256 of the password is kept, as a hexadecimal string.
    /// </summary>
    public class User
    {
        private readonly string _passwordSha256;

        public string UserName { get; }

        public UserManager.UserRoles UserRole { get; }

        /// <summary>
        /// A second role the user holds as well, e.g. a distributor is also a dealer; null when
        /// the user has one role only.
        /// </summary>
        public UserManager.UserRoles? DependentRole { get; }

        public User(string userName, UserManager.UserRoles userRole, string passwordSha256)
        {
            UserName = userName;
            UserRole = userRole;
            _passwordSha256 = passwordSha256;
        }

        public User(string userName, UserManager.UserRoles userRole, UserManager.UserRoles dependentRole, string passwordSha256)
            : this(userName, userRole, passwordSha256)
        {
            DependentRole = dependentRole;
        }

        /// <summary>
        /// True when the role is the user's own role or its dependent role.
        /// </summary>
        public bool HasRole(UserManager.UserRoles role)
        {
            return UserRole == role || DependentRole == role;
        }

        /// <summary>
        /// Checks a typed password: its SHA-256 (of the UTF-8 bytes, as hex) must equal the stored
        /// one. A user stored without a hash needs no password, so only an empty one passes.
        /// </summary>
        public bool CheckPassword(string password)
        {
            if (string.IsNullOrEmpty(_passwordSha256))
            {
                return string.IsNullOrEmpty(password);
            }

            using (SHA256 sha256 = SHA256.Create())
            {
                byte[] hash = sha256.ComputeHash(Encoding.UTF8.GetBytes(password ?? ""));
                string hashText = BitConverter.ToString(hash).Replace("-", "");
                return string.Equals(hashText, _passwordSha256, StringComparison.OrdinalIgnoreCase);
            }
        }
    }
}
