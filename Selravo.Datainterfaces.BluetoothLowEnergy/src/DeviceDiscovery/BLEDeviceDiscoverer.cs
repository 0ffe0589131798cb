/*
 * Scans for Bluetooth LE advertisements with the Windows advertisement watcher and keeps a
 * bindable list of nearby devices up to date. StartDiscovery stops any running watcher through
 * StopDiscovery, optionally empties the list, and starts an active scan whose Received events go
 * to BleAdvertisementWatcher_Received. That handler drops advertisements that fail the name
 * filters in the settings. It then updates or adds a BLEDeviceConfig keyed by Bluetooth address,
 * and removes a device once the watcher reports it out of range. The list is locked while it is
 * changed, because watcher events can arrive on other threads.
 */
using Selravo.DataTypes.DotNet;
using Selravo.Datainterfaces.BluetoothLowEnergy.Device;
using System;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.Devices.Bluetooth.Advertisement;
using Windows.Foundation;

namespace Selravo.Datainterfaces.BluetoothLowEnergy.DeviceDiscovery
{
    public partial class BLEDeviceDiscoverer
    {
        BluetoothLEAdvertisementWatcher _bleAdvertisementWatcher;

        BLEDeviceDiscoverySettings _discoveryFilter;

        /// <summary>
        /// List of discovered devices (threaded list, auto updates bound controls)
        /// </summary>
        public SortableThreadedBindingList<BLEDeviceConfig> DiscoveredBLEDevices = new SortableThreadedBindingList<BLEDeviceConfig>();

        public BLEDeviceDiscoverer(BLEDeviceDiscoverySettings discoveryFilter = null)
        {
            // Null settings fall back to defaults, so the Received handler can read
            // _discoveryFilter without a null check.
            _discoveryFilter = discoveryFilter ?? new BLEDeviceDiscoverySettings(); 
        }

        public void StartDiscovery(bool clearList = true)
        {
            if (_bleAdvertisementWatcher != null)
            {
                StopDiscovery();
            }

            if (clearList)
            {
                this.DiscoveredBLEDevices.Clear(); 
            }

            lock (this)
            {
                _bleAdvertisementWatcher = new BluetoothLEAdvertisementWatcher();
                // Active mode sends scan requests, so scan-response data such as device names is
                // received as well as the advertisements.
                _bleAdvertisementWatcher.ScanningMode = BluetoothLEScanningMode.Active;
                _bleAdvertisementWatcher.AllowExtendedAdvertisements = true;
                // Devices are reported once they are above -90 dBm. A device counts as out of
                // range after staying below -95 dBm for 15 seconds, and the watcher then reports
                // it with a signal of -127 dBm.
                _bleAdvertisementWatcher.SignalStrengthFilter.InRangeThresholdInDBm = -90;
                _bleAdvertisementWatcher.SignalStrengthFilter.OutOfRangeThresholdInDBm = -95;
                _bleAdvertisementWatcher.SignalStrengthFilter.OutOfRangeTimeout = TimeSpan.FromMilliseconds(15000.0);
                _bleAdvertisementWatcher.Received += BleAdvertisementWatcher_Received;
                _bleAdvertisementWatcher.Start();
            }
        }

        private void BleAdvertisementWatcher_Received(BluetoothLEAdvertisementWatcher sender, BluetoothLEAdvertisementReceivedEventArgs args)
        {
            if (_discoveryFilter.RequireDeviceName && string.IsNullOrWhiteSpace(args.Advertisement.LocalName))
                return;

            // The match is a case-sensitive substring test. For example, the filter "Sens" matches
            // "MySensor" but not "mysensor".
            if (!string.IsNullOrWhiteSpace(_discoveryFilter.DeviceNameFilter) && !args.Advertisement.LocalName.Contains(_discoveryFilter.DeviceNameFilter))
                return;

            //add
            lock (this.DiscoveredBLEDevices)
            {
                bool deviceIsNew = true;
                BLEDeviceConfig outOfRangeDevice = null;

                foreach (var device in this.DiscoveredBLEDevices)
                {
                    // The Bluetooth address is the identity key, so repeated advertisements from
                    // one device refresh the same entry instead of adding duplicates.
                    if (device.BLEAddress == args.BluetoothAddress)
                    {
                        device.BLEAddress = args.BluetoothAddress;
                        device.DeviceName = args.Advertisement.LocalName;
                        device.RSSI = args.RawSignalStrengthInDBm;

                        deviceIsNew = false;
                        // -127 dBm is the value the watcher uses for an out-of-range report. The
                        // entry is remembered here and removed after the loop, because removing it
                        // inside the foreach would break the enumeration.
                        if (device.RSSI <= -127)
                            outOfRangeDevice = device;
                    }
                }

                if (deviceIsNew)
                {
                    var newbleDevice = new BLEDeviceConfig();
                    newbleDevice.BLEAddress = args.BluetoothAddress;
                    newbleDevice.DeviceName = args.Advertisement.LocalName;
                    newbleDevice.RSSI = args.RawSignalStrengthInDBm;

                    this.DiscoveredBLEDevices.Add(newbleDevice);
                }

                if (outOfRangeDevice != null)
                    this.DiscoveredBLEDevices.Remove(outOfRangeDevice);
            }
        }
    }
}
