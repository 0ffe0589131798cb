/*
 * Carries whole messages over a BLE link through two GATT characteristics named in the config.
 * OpenDevice resolves them and subscribes to notifications of the receive characteristic;
 * CloseDevice unsubscribes and clears both. Each notification is counted in the statistics and
 * raised as NewMessageReceived with its bytes. SendMessage writes a message's bytes without
 * response and counts them only after the write returns.
 */
using System;
using InTheHand.Bluetooth;
using MelroVel.DataInterface.Message;
using MelroVel.Interface;
using Selravo.Datainterfaces.BluetoothLowEnergy.Device;

namespace Selravo.Datainterfaces.BluetoothLowEnergy.Tunnel
{
    /// <summary>
    /// Message based interface over BLE: each message is written to the transmit characteristic,
    /// each notification of the receive characteristic arrives as one UniversalDataMessage.
    /// </summary>
    public class BLETunnelInterface : BLEDeviceInterface, IMessageBasedDataInterface
    {
        private GattCharacteristic _transmitCharacteristic;
        private GattCharacteristic _receiveCharacteristic;

        public event MessageReceived NewMessageReceived;

        public BLETunnelInterface(BLETunnelInterfaceConfig config) : base(config) { }

        public Type GetMessageType()
        {
            return typeof(UniversalDataMessage);
        }

        protected override void OpenDevice(BluetoothDevice device)
        {
            var config = (BLETunnelInterfaceConfig)_config;
            // Transmit and receive may sit in different services, so each one is looked up by its
            // own service and characteristic GUID pair.
            _transmitCharacteristic = device.Gatt.GetPrimaryServiceAsync(config.TunnelTransmitServiceGUID).GetAwaiter().GetResult()
                .GetCharacteristicAsync(config.TunnelTransmitCharacteristicGUID).GetAwaiter().GetResult();
            _receiveCharacteristic = device.Gatt.GetPrimaryServiceAsync(config.TunnelReceiveServiceGUID).GetAwaiter().GetResult()
                .GetCharacteristicAsync(config.TunnelReceiveCharacteristicGUID).GetAwaiter().GetResult();

            // The handler is attached before notifications start, so the first notification has a
            // receiver.
            _receiveCharacteristic.CharacteristicValueChanged += ReceiveCharacteristic_ValueChanged;
            _receiveCharacteristic.StartNotificationsAsync().GetAwaiter().GetResult();
        }

        protected override void CloseDevice(BluetoothDevice device)
        {
            if (_receiveCharacteristic != null)
            {
                _receiveCharacteristic.CharacteristicValueChanged -= ReceiveCharacteristic_ValueChanged;
                // Errors while stopping notifications are ignored, so the fields are still cleared
                // and the base class goes on to disconnect.
                try { _receiveCharacteristic.StopNotificationsAsync().GetAwaiter().GetResult(); }
                catch { }
            }
            _receiveCharacteristic = null;
            _transmitCharacteristic = null;
        }

        private void ReceiveCharacteristic_ValueChanged(object sender, GattCharacteristicValueChangedEventArgs e)
        {
            InterfaceStatistics.AddReceiveEvent((ulong)e.Value.Length);
            NewMessageReceived?.Invoke(this, new UniversalDataMessage(e.Value));
        }

        public bool SendMessage(IDataInterfaceMessage message)
        {
            // The cast requires a UniversalDataMessage, the type GetMessageType reports.
            byte[] data = ((UniversalDataMessage)message).Data;
            try
            {
                lock (this)
                {
                    // The field is null before OpenDevice and after CloseDevice, so a send while
                    // not connected returns false instead of writing.
                    if (_transmitCharacteristic == null)
                        return false;
                    _transmitCharacteristic.WriteValueWithoutResponseAsync(data).GetAwaiter().GetResult();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(GetType().Name + " - " + System.Reflection.MethodBase.GetCurrentMethod().Name + ": " + ex.Message);
                return false;
            }

            // Only writes that completed without an exception are counted and passed to the
            // sniffer.
            InterfaceStatistics.AddTransmitEvent((ulong)data.Length);
            OnSnifferTransmit(message);
            return true;
        }
    }
}
