/*
 * Keeps the GUIDs of the GATT services and characteristics that carry tunnel bytes out and in,
 * plus a receive size, on top of the device settings of the base class. DataInterfaceFactory turns
 * these settings into a BLETunnelInterface once a device is selected.
 */
using System;
using System.ComponentModel;
using MelroVel.Interface;
using Selravo.Datainterfaces.BluetoothLowEnergy.Device;

namespace Selravo.Datainterfaces.BluetoothLowEnergy.Tunnel
{
    /// <summary>
    /// Settings of a byte tunnel over two GATT characteristics of the chosen BLE device.
    /// </summary>
    [Serializable]
    public class BLETunnelInterfaceConfig : BLEDeviceInterfaceConfig
    {
        /// <summary>
        /// Category and Description are the System.ComponentModel attributes a PropertyGrid reads
        /// to group these settings under "Tunnel" and show their help text.
        /// </summary>
        [Category("Tunnel")]
        [Description("GATT service holding the transmit characteristic")]
        public Guid TunnelTransmitServiceGUID { get; set; }

        [Category("Tunnel")]
        [Description("GATT characteristic that messages are written to")]
        public Guid TunnelTransmitCharacteristicGUID { get; set; }

        [Category("Tunnel")]
        [Description("GATT service holding the receive characteristic")]
        public Guid TunnelReceiveServiceGUID { get; set; }

        [Category("Tunnel")]
        [Description("GATT characteristic whose notifications are received as messages")]
        public Guid TunnelReceiveCharacteristicGUID { get; set; }

        [Category("Tunnel")]
        [Description("Receive size of the tunnel (bytes)")]
        public int TunnelReceiveSize { get; set; }

        public override IDataInterface DataInterfaceFactory()
        {
            lock (this)
            {
                // The null check and the construction run under a lock on this instance, so code
                // that also locks on it cannot change DeviceConfig between them; with no device
                // selected, no interface is created.
                if (DeviceConfig == null)
                    throw new NotSupportedException("Select a device before creating data interface");

                return new BLETunnelInterface(this);
            }
        }
    }
}
