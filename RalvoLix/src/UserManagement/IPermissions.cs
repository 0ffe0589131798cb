 using System;

namespace RalvoLix.UserManagement
{
    /// <summary>
    /// Event Handler to Perform actions when the permission level changes
    /// Implement this interface and register permissionChanged as event handler
    /// </summary>
    public interface IPermissions
    {
        /// <summary>
        /// Event to raise uppon changing the current permission
        /// </summary>
        event EventHandler PermissionChanged;

        /// <summary>
        /// CurrentPermissions of the current control or application
        /// </summary>
        Permissions CurrentPermissions { get; set; }
    }

    /// <summary>
    /// These are bit flags, so levels combine, for example Read | Write = 6; All is 255 and covers
    /// bits beyond the defined ones.
    /// The levels of a permission control are aliases of these bits: GROUP_L1 reads, GROUP_L2
    /// writes, GROUP_L3 resets (executes); HIDDEN and NO_READ_NO_WRITE give nothing.
    /// </summary>
    [Flags]
    public enum Permissions { None = 0, Execute = 1, Write = 2, Read = 4, All = 255,
        Visible = 8,
        GROUP_L1 = Read, GROUP_L2 = Write, GROUP_L3 = Execute, HIDDEN = None,
        NO_READ_NO_WRITE = None, OPERATIONAL_READ = Read, OPERATIONAL_READWRITE = Read | Write,
        SERVICE_READWRITE = Read | Write | Execute };
   
}
