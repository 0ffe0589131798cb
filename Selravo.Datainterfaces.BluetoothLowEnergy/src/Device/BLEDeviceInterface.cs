/*
 * Connects the data interface to the BLE device chosen in its config and tracks that link.
 * ConnectInterface finds the device by its address, connects its GATT server, stores it in
 * _device, lets the derived class open services through OpenDevice and then reports the
 * connection. DisconnectInterface runs CloseDevice, disconnects and clears _device. Connect,
 * disconnect and the status check all lock the instance, so they do not interleave.
 */
using System;
using InTheHand.Bluetooth;
using MelroVel.DataInterface;
using MelroVel.Interface;

namespace Selravo.Datainterfaces.BluetoothLowEnergy.Device
{
    /// <summary>
    /// Data interface to the BLE device chosen in the config: connects to its GATT server and
    /// watches that connection. Derived interfaces open their services in OpenDevice.
    /// </summary>
    public class BLEDeviceInterface : UniversalDataInterface
    {
        protected BLEDeviceInterfaceConfig _config;

        protected BluetoothDevice _device;

        public override event InterfaceSnifferHook SnifferTransmitHook;

        public BLEDeviceInterface(BLEDeviceInterfaceConfig config) : base(config)
        {
            _config = config;
        }

        public override IDataInterfaceConfig GetConfigurationObject()
        {
            return _config;
        }

        public override string InterfaceTargetIdentification
        {
            get
            {
                BLEDeviceConfig device = _config.DeviceConfig;
                if (device == null)
                    return "BLE";
                // With DeviceAddressInInterfaceTarget set, the name carries the address, e.g.
                // "Sensor (C0:FF:EE:00:00:01)"; otherwise the name stands alone.
                return _config.DeviceAddressInInterfaceTarget ? device.DeviceName + " (" + device.BLEAddressText + ")" : device.DeviceName;
            }
        }

        protected override void ConnectInterface()
        {
            lock (this)
            {
                BLEDeviceConfig deviceConfig = _config.DeviceConfig;
                // The device id is the address as 12 uppercase hex digits without separators. The
                // async calls are waited on, so this call blocks until the lookup ends.
                BluetoothDevice device = BluetoothDevice.FromIdAsync(deviceConfig.BLEAddress.ToString("X12")).GetAwaiter().GetResult();
                if (device == null)
                    throw new Exception("Bluetooth device " + deviceConfig.BLEAddressText + " not found");

                device.Gatt.ConnectAsync().GetAwaiter().GetResult();
                _device = device;
                OpenDevice(device);

                Hook_InterfaceConnected();
            }
        }

        protected override void DisconnectInterface(bool force)
        {
            lock (this)
            {
                if (_device != null)
                {
                    try
                    {
                        // The finally block disconnects and clears _device even when CloseDevice
                        // throws. In that case the exception propagates and
                        // Hook_InterfaceDisconnected below is skipped.
                        CloseDevice(_device);
                    }
                    finally
                    {
                        _device.Gatt.Disconnect();
                        _device = null;
                    }
                }
                Hook_InterfaceDisconnected();
            }
        }

        protected override void CheckInterfaceStatus()
        {
            lock (this)
            {
                // A missing device or a dropped GATT link is reported by throwing, not by a return
                // value.
                if (_device == null || !_device.Gatt.IsConnected)
                    throw new Exception("Bluetooth device disconnected");
            }
        }

        /// <summary>
        /// Called once the GATT server is connected, before the interface reports CONNECTED.
        /// </summary>
        protected virtual void OpenDevice(BluetoothDevice device) { }

        /// <summary>
        /// Called before the GATT server is disconnected.
        /// </summary>
        protected virtual void CloseDevice(BluetoothDevice device) { }

        protected void OnSnifferTransmit(object data)
        {
            SnifferTransmitHook?.Invoke(this, data);
        }
    }
}
