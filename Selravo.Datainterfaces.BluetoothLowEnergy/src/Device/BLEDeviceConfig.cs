using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Text.RegularExpressions;

namespace Selravo.Datainterfaces.BluetoothLowEnergy.Device
{
    /// <summary>
    /// One discovered BLE device, keyed by its Bluetooth address; the discoverer keeps name and
    /// signal strength up to date while the device advertises.
    /// </summary>
    [Serializable]
    public class BLEDeviceConfig : INotifyPropertyChanged
    {
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        private ulong _bleAddress;
        private string _deviceName;
        private short _rssi;

        [Browsable(false)]
        public ulong BLEAddress
        {
            get { return _bleAddress; }
            set { _bleAddress = value; OnPropertyChanged(nameof(BLEAddress)); }
        }

        [Display(Name = "Device", Order = 0)]
        public string DeviceName
        {
            get { return _deviceName; }
            set { _deviceName = value; OnPropertyChanged(nameof(DeviceName)); }
        }

        [Display(Name = "RSSI (dBm)", Order = 2)]
        public short RSSI
        {
            get { return _rssi; }
            set { _rssi = value; OnPropertyChanged(nameof(RSSI)); }
        }

        /// <summary>
        /// Address as six colon separated hex bytes, e.g. "C0:FF:EE:00:00:01".
        /// </summary>
        [Display(Name = "Address", Order = 1)]
        public string BLEAddressText
        {
            get { return Regex.Replace(_bleAddress.ToString("X12"), "(..)(?!$)", "$1:"); }
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
