/*
 * Holds the user-editable settings for a Bluetooth LE data interface and builds the dialog and
 * interface objects from them. DeviceSelectionDialogFactory wraps a BLEDeviceDiscoverer, built
 * from DiscoverySettings, in a selection dialog along with the GUI strings. It also subscribes to
 * the dialog's DeviceSelected event, so the chosen device is stored in DeviceConfig.
 * DataInterfaceFactory then builds a BLEDeviceInterface from this whole config, so a device must
 * be selected, or DeviceConfig set directly, before it is called.
 */
namespace Selravo.Datainterfaces.BluetoothLowEnergy.Device
{
    using Selravo.DataTypes;
    using Selravo.Datainterfaces.BluetoothLowEnergy.DeviceDiscovery;
    using MelroVel.DataInterface;
    using MelroVel.Interface;
    using InTheHand.Bluetooth;
    using Selravo.Datainterfaces.BLEInterface.GUI;
    using System.ComponentModel;

    [System.Serializable]
    public class BLEDeviceInterfaceConfig : UniversalDataInterfaceConfig
    {
        [Category("Discovery")]
        [Description("BLE Device discovery settings")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public BLEDeviceDiscoverySettings DiscoverySettings { get; set; } = new BLEDeviceDiscoverySettings();

        [Category("GUI")]
        [Description("Device selection window title")]
        [DefaultValue("Select a bluetooth device...")]
        public string DeviceSelectionWindowTitle { get; set; } = "Select a bluetooth device...";

        [Category("GUI")]
        [Description("Display bluetooth address and raw RSSI in device list")]
        [DefaultValue(false)]
        public bool DeviceSelectionWindowAdvancedDeviceList { get; set; } = false;

        [Category("GUI")]
        [Description("Device selection window user instruction")]
        [DefaultValue("Select a device from the list")]
        public string DeviceSelectionWindowUserInstruction { get; set; } = "Click on a device in the list and click \"Select device...\" button.";

        [Category("Data")]
        [Description("Show device address in interface target (connection status)")]
        [DefaultValue(true)]
        public bool DeviceAddressInInterfaceTarget { get; set; } = true; 

        /// <summary>
        /// The device picked in the selection dialog. It stays null until one is chosen, and
        /// DataInterfaceFactory throws while it is null.
        /// </summary>
        public BLEDeviceConfig DeviceConfig;

        public override IDataInterfaceConfigControl DataInterfaceConfigControlFactory()
        {
            // No configuration control is offered for this interface, so callers receive null.
            return null; 
        }

        public override IDataInterface DataInterfaceFactory()
        {
            // Locks on this config instance so that the null check and the construction of the
            // interface happen under one lock.
            lock (this)
            {
                if (DeviceConfig == null)
                    throw new System.NotSupportedException("Select a device before creating data interface");

                return new BLEDeviceInterface(this);
            }
        }

        public override IDataInterfaceDeviceSelectDialog DeviceSelectionDialogFactory()
        {
            var dialog = new frmBLEDeviceSelectionDialog(new BLEDeviceDiscoverer(this.DiscoverySettings), DeviceSelectionWindowAdvancedDeviceList, DeviceSelectionWindowTitle, DeviceSelectionWindowUserInstruction);
            // Each dialog built here gets its own subscription, so a selection made in any of them
            // overwrites DeviceConfig.
            dialog.DeviceSelected += SelectionDialog_DeviceSelected;
            return dialog;
        }

        private void SelectionDialog_DeviceSelected(IDataInterfaceDeviceSelectDialog sender, object selectedDevice)
        {
            try
            {
                // A selection that is not a BLEDeviceConfig fails the cast and is ignored, which
                // keeps the previous DeviceConfig. A null selection casts cleanly and clears it.
                DeviceConfig = (BLEDeviceConfig)selectedDevice;
            }
            catch { }
        }
    }
}
