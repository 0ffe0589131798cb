/*
 * Checks that BikeConnection loads the BluetoothBike.dll plug-in and then offers the BLE
 * connection type. It calls the private static LoadBikeConnectionPlugin and reads the private
 * availableBikeConnections list through reflection. The plug-in's connection gives a
 * BLETunnelInterfaceConfig. Once that config holds a device config, its factory builds a
 * BLETunnelInterface whose message type is UniversalDataMessage.
 */
using System;
using System.IO;
using System.Reflection;
using MelroVel.DataInterface.Message;
using MelroVel.Interface;
using Selravo.Datainterfaces.BluetoothLowEnergy.Device;
using Selravo.Datainterfaces.BluetoothLowEnergy.Tunnel;
using Selravo.Programs.Brabemex.Connection;
using Xunit;

namespace Tests.Part008
{
    public class BluetoothBikeConnectionTests
    {
        [Fact]
        public void PluginFromBluetoothBikeDllOffersBleWhoseConfigMakesTheBleTunnel()
        {
            // The build puts BluetoothBike.dll beside the program; xunit's shadow copy gives each assembly its own folder.
            string pluginFile = Path.Combine(Path.GetDirectoryName(typeof(BikeConnection).Assembly.Location), "BluetoothBike.dll");
            // The copy happens only when the file is missing, so a rerun in the same folder does
            // not fail on an existing file.
            if (!File.Exists(pluginFile))
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BluetoothBike.dll"), pluginFile);

            // The loader's Windows check stays: its plug-in step is called directly, as the loader does on Windows.
            BikeConnection.LoadAvailableBikeConnections();
            // Invoke passes only the file name; a null target is used because the method is
            // static.
            typeof(BikeConnection).GetMethod("LoadBikeConnectionPlugin", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { "BluetoothBike.dll" });

            Assert.True(BikeConnection.IsConnectiontypeAvailable(BikeConnection.ConnectionType.CONNECTION_BLE_DEVICE));
            var connections = (System.Collections.Generic.List<IBikeConnection>)typeof(BikeConnection).GetField("availableBikeConnections", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            IBikeConnection plugin = connections.Find(c => c.GetConnectionType() == BikeConnection.ConnectionType.CONNECTION_BLE_DEVICE);
            // The BLE connection must come from the BluetoothBike assembly and not from the main
            // program.
            Assert.Equal("BluetoothBike", plugin.GetType().Assembly.GetName().Name);

            var config = Assert.IsType<BLETunnelInterfaceConfig>(plugin.GetDataInterfaceConfig());
            // A device config with an address and a name is set before the factory is called;
            // 0xC0FFEE000001 is the address written C0:FF:EE:00:00:01 elsewhere.
            config.DeviceConfig = new BLEDeviceConfig { BLEAddress = 0xC0FFEE000001UL, DeviceName = "Moku 1" };
            var dataInterface = Assert.IsType<BLETunnelInterface>(config.DataInterfaceFactory());
            Assert.Equal(typeof(UniversalDataMessage), dataInterface.GetMessageType());
        }
    }
}
