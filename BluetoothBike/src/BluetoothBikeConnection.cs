/*
 * Supplies the settings for reaching a bike over Bluetooth Low Energy: the class reports the BLE
 * connection type and builds a tunnel configuration with discovery filters, GATT service and
 * characteristic IDs, retry timing and device-picker text.
 */
using Selravo.Datainterfaces.BluetoothLowEnergy.Tunnel;
using MelroVel.DataInterface;
using MelroVel.Interface;
using Selravo.Programs.Brabemex.Connection;
using System;

namespace BluetoothBike
{
    public class BluetoothBikeConnection : IBikeConnection
    {
        public BikeConnection.ConnectionType GetConnectionType()
        {
            return BikeConnection.ConnectionType.CONNECTION_BLE_DEVICE;
        }

        /// <summary>
        /// Builds a new config object on every call, so a caller can change the result without
        /// affecting later calls.
        /// </summary>
        public IDataInterfaceConfig GetDataInterfaceConfig()
        {
            BLETunnelInterfaceConfig bLETunnelInterfaceConfig = new BLETunnelInterfaceConfig();
            bLETunnelInterfaceConfig.DiscoverySettings.DeviceNameFilter = "Moku"; //Watch out!!! Name dependency !!!
            bLETunnelInterfaceConfig.DiscoverySettings.RequireDeviceName = true;
            // Transmit and receive use the same service and differ only in the characteristic: the
            // one ending 02 transmits and the one ending 01 receives.
            bLETunnelInterfaceConfig.TunnelTransmitServiceGUID = Guid.Parse("B5D47400-87B6-45BA-BE29-349EBFD642D2");
            bLETunnelInterfaceConfig.TunnelTransmitCharacteristicGUID = Guid.Parse("B5D47402-87B6-45BA-BE29-349EBFD642D2");
            bLETunnelInterfaceConfig.TunnelReceiveServiceGUID = Guid.Parse("B5D47400-87B6-45BA-BE29-349EBFD642D2");
            bLETunnelInterfaceConfig.TunnelReceiveCharacteristicGUID = Guid.Parse("B5D47401-87B6-45BA-BE29-349EBFD642D2");
            bLETunnelInterfaceConfig.TunnelReceiveSize = 250;
            bLETunnelInterfaceConfig.ConnectRetries = 2;
            bLETunnelInterfaceConfig.ConnectRetryDelay = 1000u; 
            // If every recovery retry is used, the recovery delays add up to 36 × 5000 = 180000.
            bLETunnelInterfaceConfig.ConnectionRecoveryRetries = 36;
            bLETunnelInterfaceConfig.ConnectionRecoveryRetryDelay = 5000u;
            bLETunnelInterfaceConfig.DeviceSelectionWindowUserInstruction = "If you do not see the bike among the devices, switch the electrical system off and on.";
            bLETunnelInterfaceConfig.DeviceSelectionWindowTitle = "Select a bluetooth bike...";
            bLETunnelInterfaceConfig.DeviceSelectionWindowAdvancedDeviceList = false;
            bLETunnelInterfaceConfig.DeviceAddressInInterfaceTarget = false;
            return bLETunnelInterfaceConfig;
        }
    }
}
