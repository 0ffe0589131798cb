/*
 * A plain settings object for BLE device discovery. Its Category, Description and DefaultValue
 * attributes describe it to property editors. It is passed to BLEDeviceDiscoverer, which checks
 * the name filters against every received advertisement.
 */
using System;
using System.ComponentModel;

namespace Selravo.Datainterfaces.BluetoothLowEnergy.DeviceDiscovery
{
    public class BLEDeviceDiscoverySettings
    {
        [Category("Filter")]
        [Description("Require device to have a name")]
        [DefaultValue(false)]
        public bool RequireDeviceName { get; set; }

        [Category("Filter")]
        [Description("Only show devices that contain this string in the name")]
        [DefaultValue(null)]
        public string DeviceNameFilter { get; set; }

        [Category("Signal")]
        [Description("Only accept advertisements with a signal strength above this number")]
        [DefaultValue(-90)]
        public int MinimumSignalDBm { get; set; } = -90;

        [Category("Signal")]
        [Description("Remove devices with a signal strength below this number (moved out of range detection)")]
        [DefaultValue(-95)]
        public int OutOfRangeSignalDBm { get; set; } = -95;

        [Category("Signal")]
        [Description("Minimum duration to mark device \"out of range\"")]
        public TimeSpan OutOfRangeTimeout { get; set; } = TimeSpan.FromMilliseconds(15000);
    }
}
