/*
 * Checks BLEDeviceDiscoverer and BLEDeviceInterfaceConfig against advertisements read from a
 * temporary file. Each line is "address, name, RSSI", and the environment variable
 * BLE_STANDIN_ADVERTISEMENTS names the file. Each test writes its lines with Advertise and then
 * runs discovery, the selection dialog or a connect. xunit makes a new class instance per test and
 * calls Dispose after it, so the file and the variable last for one test only. The variable is
 * process-wide, which is why Dispose clears it. The cases are keeping one entry per address with
 * its latest advertisement, name filters, choosing a device in the selection dialog, and a failed
 * connect.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MelroVel.Interface;
using Selravo.Datainterfaces.BluetoothLowEnergy.Device;
using Selravo.Datainterfaces.BluetoothLowEnergy.DeviceDiscovery;
using Xunit;

namespace Tests.Part009
{
    /// <summary>
    /// The watcher stand-in reports the advertisements named in the file of BLE_STANDIN_ADVERTISEMENTS.
    /// </summary>
    public class BLEDeviceDiscovererTests : IDisposable
    {
        /// <summary>
        /// GetTempFileName creates an empty file with a unique name, one per test instance.
        /// </summary>
        private readonly string _file = Path.GetTempFileName();

        private void Advertise(params string[] lines)
        {
            File.WriteAllLines(_file, lines);
            // The variable is set after the file is written, so it never names a file with no
            // lines in it.
            Environment.SetEnvironmentVariable("BLE_STANDIN_ADVERTISEMENTS", _file);
        }

        public void Dispose()
        {
            // Clearing the variable keeps later tests in the process from reading this test's
            // advertisements.
            Environment.SetEnvironmentVariable("BLE_STANDIN_ADVERTISEMENTS", null);
            File.Delete(_file);
        }

        [Fact]
        public void ListsEachAddressOnceWithItsLatestAdvertisementAndDropsItBelowMinus127()
        {
            // Traced: address 01 is seen twice and keeps the later "Moku 1b" at -55; 02 is seen
            // once; 03 is listed at -80 and then dropped by its -127 report. The result keeps the
            // order 01, 02.
            Advertise("C0:FF:EE:00:00:01, Moku 1, -60", "C0:FF:EE:00:00:02, Lamp, -70", "C0:FF:EE:00:00:01, Moku 1b, -55",
                      "C0:FF:EE:00:00:03, Gone, -80", "C0:FF:EE:00:00:03, Gone, -127");
            var discoverer = new BLEDeviceDiscoverer();

            discoverer.StartDiscovery();
            // The results are read right after stopping, with no wait, and still hold every
            // advertisement from the file.
            discoverer.StopDiscovery();

            Assert.Equal(new[] { 0xC0FFEE000001UL, 0xC0FFEE000002UL }, discoverer.DiscoveredBLEDevices.Select(d => d.BLEAddress));
            Assert.Equal("Moku 1b", discoverer.DiscoveredBLEDevices[0].DeviceName);
            Assert.Equal(-55, discoverer.DiscoveredBLEDevices[0].RSSI);
        }

        [Fact]
        public void NameFiltersDropUnnamedAndNonMatchingDevices()
        {
            // Address 02 has an empty name and 03 does not match the filter, so only 01 should
            // remain.
            Advertise("C0:FF:EE:00:00:01, Moku 1, -60", "C0:FF:EE:00:00:02, , -60", "C0:FF:EE:00:00:03, Lamp, -60");
            var discoverer = new BLEDeviceDiscoverer(new BLEDeviceDiscoverySettings { RequireDeviceName = true, DeviceNameFilter = "Moku" });

            discoverer.StartDiscovery();

            Assert.Equal(new[] { "Moku 1" }, discoverer.DiscoveredBLEDevices.Select(d => d.DeviceName));
        }

        [Fact]
        public void DeviceChosenInSelectionDialogLetsTheConfigCreateItsInterface()
        {
            UiThread.Run(() =>
            {
                Advertise("C0:FF:EE:00:00:07, Moku 7, -60");
                var config = new BLEDeviceInterfaceConfig();
                // Before a device is chosen, DeviceConfig holds no device and the factory throws
                // NotSupportedException.
                Assert.Throws<NotSupportedException>(() => config.DataInterfaceFactory());

                // The dialog comes from the config's own factory; the using block disposes it once
                // the choice is made.
                using (var dialog = (Form)config.DeviceSelectionDialogFactory())
                {
                    dialog.Show();
                    ((Button)dialog.AcceptButton).PerformClick();
                    Assert.Equal(DialogResult.OK, dialog.DialogResult);
                }

                // Accepting the dialog copies the advertised address 07 into the config, after
                // which the factory can build a BLEDeviceInterface.
                Assert.Equal(0xC0FFEE000007UL, config.DeviceConfig.BLEAddress);
                Assert.IsType<BLEDeviceInterface>(config.DataInterfaceFactory());
            });
        }

        [Fact]
        public void ConnectToAnUnreachableDeviceEndsInError()
        {
            var config = new BLEDeviceInterfaceConfig { DeviceConfig = new BLEDeviceConfig { BLEAddress = 0xC0FFEE000001UL, DeviceName = "Moku 1" } };
            IDataInterface dataInterface = config.DataInterfaceFactory();

            // The failure is a plain Exception; its message names the address in colon form, and
            // the interface status becomes ERROR.
            var ex = Assert.Throws<Exception>(() => dataInterface.Connect());

            Assert.Contains("C0:FF:EE:00:00:01", ex.Message);
            Assert.Equal(DataInterfaceState.ERROR, dataInterface.GetStatus().InterfaceState);
        }
    }
}
