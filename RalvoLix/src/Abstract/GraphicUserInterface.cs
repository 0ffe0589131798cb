/*
 * Base types for data-interface UI: a device-selection dialog that raises DeviceSelected through
 * OnDeviceSelected and unhooks every handler on Dispose, and an abstract config control whose
 * subclasses read, write and show settings.
 */
using System.Windows.Forms;
using System.Xml.Serialization;
using MelroVel.Interface;
using RalvoLix.UserManagement;
using MelroVel.Collections;
using System.Resources;
using Selravo.DataTypes.Collections;

namespace RalvoLix.Abstract
{
    public class UniversalDataInterfaceDeviceSelectDialog : Form, IDataInterfaceDeviceSelectDialog
    {
        /// <summary>
        /// Raised when the user has selected an device
        /// </summary>
        public event DeviceSelectedEvent DeviceSelected;

        protected virtual void OnDeviceSelected(object selectedDevice)
        {
            // No event is raised when nothing is subscribed; handlers receive this dialog as
            // sender.
            if (DeviceSelected != null)
                DeviceSelected(this, selectedDevice);
        }

        /// <summary>
        /// Declared with new, so this runs only when called through this class or a subclass, not
        /// through a Form or Component reference.
        /// </summary>
        public new virtual void Dispose()
        {
            if (DeviceSelected != null)
            {
                // GetInvocationList returns an array, so removing handlers while looping over it
                // is allowed and leaves the event empty.
                foreach (DeviceSelectedEvent d in DeviceSelected.GetInvocationList())
                    DeviceSelected -= d;
            }

            base.Dispose();
        }
    }

    public abstract class UniversalDataInterfaceConfigControl : UserControl, IDataInterfaceConfigControl
    {

        public abstract void SetDataInterfaceConfig(IDataInterfaceConfig configOptions);

        public abstract IDataInterfaceConfig GetDataInterfaceConfig();

        public abstract void ShowAdvancedSettings(bool show);
    }
}
