/*
 * STAND-IN for Windows' Bluetooth LE stack: the WinRT advertisement watcher
 * (Windows.Devices.Bluetooth.Advertisement, Windows.Foundation) and the InTheHand.Bluetooth GATT client.
 * No registry serves them and there is no Bluetooth radio here. Only the members that
 * Selravo.Datainterfaces.BluetoothLowEnergy calls are present. It does not play a bike.
 *  - The watcher starts and stops and reports no devices, unless the environment variable
 *    BLE_STANDIN_ADVERTISEMENTS names a plain-text file with one advertisement a line:
 *    "address, name, signal strength" (address as 12 hex digits, colons allowed; strength in dBm).
 *    Start() reports each line, in order, as a received advertisement.
 *  - BluetoothDevice.FromIdAsync finds a device of that file by its address, and it connects. Its GATT
 *    server has every service and characteristic asked for. Each write to a characteristic is printed
 *    on the console in hex.
 *  - Notifications come from the plain-text file named by the environment variable BLE_STANDIN_REPLIES,
 *    one rule a line, all hex ('#' starts a comment line): "<sent data prefix> -> <reply data>", e.g.
 *    "31 01 01 00 -> 41 01 01 00 02 48 57". A write whose data starts with a rule's sent data gets that
 *    rule's reply, in file order, as a notification of each characteristic whose notifications are
 *    started; a line with "*" as its sent part is sent once when a characteristic's notifications
 *    start. The file is read at connect. Without the variable no notification comes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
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
            foreach (var args in ReadAdvertisements())
            {
                if (!_started)
                    return;
                Received?.Invoke(this, args);
            }
        }

        /// <summary>The advertisements of the BLE_STANDIN_ADVERTISEMENTS file, none without it.</summary>
        internal static List<BluetoothLEAdvertisementReceivedEventArgs> ReadAdvertisements()
        {
            var advertisements = new List<BluetoothLEAdvertisementReceivedEventArgs>();
            string file = Environment.GetEnvironmentVariable(AdvertisementsVariable);
            if (string.IsNullOrEmpty(file) || !File.Exists(file))
                return advertisements;
            foreach (string line in File.ReadAllLines(file))
            {
                string[] fields = line.Split(',');
                if (fields.Length < 3)
                    continue;
                var args = new BluetoothLEAdvertisementReceivedEventArgs
                {
                    BluetoothAddress = ulong.Parse(fields[0].Trim().Replace(":", ""), NumberStyles.HexNumber),
                    RawSignalStrengthInDBm = short.Parse(fields[fields.Length - 1].Trim(), CultureInfo.InvariantCulture),
                };
                args.Advertisement.LocalName = string.Join(",", fields, 1, fields.Length - 2).Trim();
                advertisements.Add(args);
            }
            return advertisements;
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

    /// <summary>A device of the advertisements file.</summary>
    public class BluetoothDevice
    {
        private BluetoothDevice() { Gatt = new RemoteGattServer(); }

        public RemoteGattServer Gatt { get; }

        /// <summary>Finds the device whose address (12 hex digits) stands in the advertisements file.</summary>
        public static Task<BluetoothDevice> FromIdAsync(string bluetoothDeviceId)
        {
            ulong address = ulong.Parse(bluetoothDeviceId.Replace(":", ""), NumberStyles.HexNumber);
            bool advertised = Windows.Devices.Bluetooth.Advertisement.BluetoothLEAdvertisementWatcher.ReadAdvertisements().Any(a => a.BluetoothAddress == address);
            return Task.FromResult(advertised ? new BluetoothDevice() : null);
        }
    }

    public class RemoteGattServer
    {
        private const string RepliesVariable = "BLE_STANDIN_REPLIES";
        private List<KeyValuePair<byte[], byte[]>> _replies = new List<KeyValuePair<byte[], byte[]>>();
        private readonly List<GattCharacteristic> _notifying = new List<GattCharacteristic>();
        // Notifications go out one after another on a thread of their own, as a radio's do.
        private Task _notifications = Task.FromResult(0);

        internal RemoteGattServer() { }

        public bool IsConnected { get; private set; }

        public Task ConnectAsync()
        {
            _replies = LoadReplies(Environment.GetEnvironmentVariable(RepliesVariable));
            IsConnected = true;
            Console.WriteLine("Bluetooth stand-in: connected");
            return Task.FromResult(0);
        }

        public void Disconnect()
        {
            lock (_notifying)
            {
                IsConnected = false;
                _notifying.Clear();
            }
            Console.WriteLine("Bluetooth stand-in: disconnected");
        }

        public Task<GattService> GetPrimaryServiceAsync(Guid service)
        {
            return Task.FromResult(new GattService(this));
        }

        internal void SetNotifying(GattCharacteristic characteristic, bool notifying)
        {
            lock (_notifying)
            {
                _notifying.Remove(characteristic);
                if (!notifying)
                    return;
                _notifying.Add(characteristic);
                foreach (var reply in _replies.Where(r => r.Key == null))
                    Notify(characteristic, reply.Value);
            }
        }

        internal void Write(GattCharacteristic characteristic, byte[] value)
        {
            Console.WriteLine("Bluetooth stand-in: write {0} {1}", characteristic.Uuid, BitConverter.ToString(value).Replace("-", " "));
            lock (_notifying)
            {
                foreach (var reply in _replies.Where(r => r.Key != null && r.Key.Length <= value.Length && r.Key.SequenceEqual(value.Take(r.Key.Length))))
                    foreach (GattCharacteristic notifying in _notifying)
                        Notify(notifying, reply.Value);
            }
        }

        private void Notify(GattCharacteristic characteristic, byte[] value)
        {
            _notifications = _notifications.ContinueWith(done => characteristic.OnValueChanged(value));
        }

        /// <summary>Rules of the replies file: key = sent data prefix (null for '*'), value = reply data.</summary>
        private static List<KeyValuePair<byte[], byte[]>> LoadReplies(string path)
        {
            var replies = new List<KeyValuePair<byte[], byte[]>>();
            if (string.IsNullOrEmpty(path))
                return replies;
            foreach (string line in File.ReadAllLines(path).Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#")))
            {
                string[] parts = line.Split(new[] { "->" }, StringSplitOptions.None);
                if (parts.Length != 2)
                    throw new FormatException(path + ": expected '<sent data> -> <reply data>' in '" + line + "'");
                replies.Add(new KeyValuePair<byte[], byte[]>(parts[0].Trim() == "*" ? null : ParseBytes(parts[0]), ParseBytes(parts[1])));
            }
            return replies;
        }

        private static byte[] ParseBytes(string text)
        {
            return text.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries).Select(b => Convert.ToByte(b, 16)).ToArray();
        }
    }

    public class GattService
    {
        private readonly RemoteGattServer _server;
        internal GattService(RemoteGattServer server) { _server = server; }

        public Task<GattCharacteristic> GetCharacteristicAsync(Guid characteristic)
        {
            return Task.FromResult(new GattCharacteristic(_server, characteristic));
        }
    }

    public class GattCharacteristic
    {
        private readonly RemoteGattServer _server;

        internal GattCharacteristic(RemoteGattServer server, Guid uuid)
        {
            _server = server;
            Uuid = uuid;
        }

        internal Guid Uuid { get; }

        public event EventHandler<GattCharacteristicValueChangedEventArgs> CharacteristicValueChanged;

        public Task StartNotificationsAsync()
        {
            _server.SetNotifying(this, true);
            return Task.FromResult(0);
        }

        public Task StopNotificationsAsync()
        {
            _server.SetNotifying(this, false);
            return Task.FromResult(0);
        }

        public Task WriteValueWithoutResponseAsync(byte[] value)
        {
            _server.Write(this, value);
            return Task.FromResult(0);
        }

        internal void OnValueChanged(byte[] value)
        {
            CharacteristicValueChanged?.Invoke(this, new GattCharacteristicValueChangedEventArgs(value));
        }
    }
}
