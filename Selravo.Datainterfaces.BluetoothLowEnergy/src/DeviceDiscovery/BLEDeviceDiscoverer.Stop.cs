namespace Selravo.Datainterfaces.BluetoothLowEnergy.DeviceDiscovery
{
    public partial class BLEDeviceDiscoverer
    {
        /// <summary>
        /// Stops and drops the running watcher; the list of discovered devices stays.
        /// </summary>
        public void StopDiscovery()
        {
            lock (this)
            {
                if (_bleAdvertisementWatcher == null)
                    return;
                _bleAdvertisementWatcher.Received -= BleAdvertisementWatcher_Received;
                _bleAdvertisementWatcher.Stop();
                _bleAdvertisementWatcher = null;
            }
        }
    }
}
