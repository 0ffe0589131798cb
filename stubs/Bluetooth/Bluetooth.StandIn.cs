/*
 * STAND-IN for Windows' Bluetooth LE stack: the WinRT advertisement watcher
 * (Windows.Devices.Bluetooth.Advertisement, Windows.Foundation) and the InTheHand.Bluetooth GATT client.
 * No registry serves them and there is no Bluetooth radio here. Only the members that
 * Selravo.Datainterfaces.BluetoothLowEnergy calls are present.
 *  - The watcher starts and stops and reports no devices, unless the environment variable
 *    BLE_STANDIN_ADVERTISEMENTS names a plain-text file with one advertisement a line:
 *    "address, name, signal strength" (address as 12 hex digits, colons allowed; strength in dBm).
 *    Start() reports each line, in order, as a received advertisement.
 *  - No device can be reached: BluetoothDevice.FromIdAsync finds none.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using Windows.Foundation;

namespace Windows.Foundation
{
    public delegate void TypedEventHandler<TSender, TResult>(TSender sender, TResult args);
}

namespace Windows.Devices.Bluetooth.Advertisement
{
    public enum BluetoothLEScanningMode { Passive, Active }

    public class BluetoothSignalStrengthFilter
    {
        public short? InRangeThresholdInDBm { get; set; }
        public short? OutOfRangeThresholdInDBm { get; set; }
        public TimeSpan? OutOfRangeTimeout { get; set; }
    }

    public class BluetoothLEAdvertisement
    {
        public string LocalName { get; set; } = "";
    }

    public class BluetoothLEAdvertisementReceivedEventArgs
    {
        public ulong BluetoothAddress { get; set; }
        public short RawSignalStrengthInDBm { get; set; }
        public BluetoothLEAdvertisement Advertisement { get; set; } = new BluetoothLEAdvertisement();
    }

    public class BluetoothLEAdvertisementWatcher
    {
        private const string AdvertisementsVariable = "BLE_STANDIN_ADVERTISEMENTS";
        private bool _started;

        public BluetoothLEScanningMode ScanningMode { get; set; }
        public bool AllowExtendedAdvertisements { get; set; }
        public BluetoothSignalStrengthFilter SignalStrengthFilter { get; set; } = new BluetoothSignalStrengthFilter();

        public event TypedEventHandler<BluetoothLEAdvertisementWatcher, BluetoothLEAdvertisementReceivedEventArgs> Received;

        public void Start()
        {
            _started = true;
            string file = Environment.GetEnvironmentVariable(AdvertisementsVariable);
            if (string.IsNullOrEmpty(file) || !File.Exists(file))
                return;
            foreach (string line in File.ReadAllLines(file))
            {
                if (!_started)
                    return;
                string[] fields = line.Split(',');
                if (fields.Length < 3)
                    continue;
                var args = new BluetoothLEAdvertisementReceivedEventArgs
                {
                    BluetoothAddress = ulong.Parse(fields[0].Trim().Replace(":", ""), NumberStyles.HexNumber),
                    RawSignalStrengthInDBm = short.Parse(fields[fields.Length - 1].Trim(), CultureInfo.InvariantCulture),
                };
                args.Advertisement.LocalName = string.Join(",", fields, 1, fields.Length - 2).Trim();
                Received?.Invoke(this, args);
            }
        }

        public void Stop()
        {
            _started = false;
        }
    }
}

namespace InTheHand.Bluetooth
{
    public class GattCharacteristicValueChangedEventArgs : EventArgs
    {
        public byte[] Value { get; }
        public GattCharacteristicValueChangedEventArgs(byte[] value) { Value = value; }
    }

    /// <summary>No device exists behind the stand-in, so none of these is ever handed out.</summary>
    public class BluetoothDevice
    {
        private BluetoothDevice() { }

        public RemoteGattServer Gatt { get; }

        /// <summary>Finds no device: there is no Bluetooth radio behind the stand-in.</summary>
        public static Task<BluetoothDevice> FromIdAsync(string bluetoothDeviceId)
        {
            return Task.FromResult<BluetoothDevice>(null);
        }
    }

    public class RemoteGattServer
    {
        private RemoteGattServer() { }
        public bool IsConnected { get { return false; } }
        public Task ConnectAsync() { throw new NotSupportedException("No Bluetooth radio (stand-in)"); }
        public void Disconnect() { }
        public Task<GattService> GetPrimaryServiceAsync(Guid service) { throw new NotSupportedException("No Bluetooth radio (stand-in)"); }
    }

    public class GattService
    {
        private GattService() { }
        public Task<GattCharacteristic> GetCharacteristicAsync(Guid characteristic) { throw new NotSupportedException("No Bluetooth radio (stand-in)"); }
    }

    public class GattCharacteristic
    {
        private GattCharacteristic() { }
        public event EventHandler<GattCharacteristicValueChangedEventArgs> CharacteristicValueChanged { add { } remove { } }
        public Task StartNotificationsAsync() { throw new NotSupportedException("No Bluetooth radio (stand-in)"); }
        public Task StopNotificationsAsync() { throw new NotSupportedException("No Bluetooth radio (stand-in)"); }
        public Task WriteValueWithoutResponseAsync(byte[] value) { throw new NotSupportedException("No Bluetooth radio (stand-in)"); }
    }
}
