using GarriVel.GalraLix.Communication.Andromeda.Classes;

namespace GarriVel.GalraLix.DeviceDiscovery.Classes
{
    public static class DeviceWatcherFactory
    {
        /// <summary>
        /// A watcher over the lights devices the device factory gives (the Andromeda device).
        /// </summary>
        public static DeviceWatcher NewDeviceWatcher(int pollingInterval = 2000)
        {
            return new DeviceWatcherClass(() => new[] { GalraLixCapableDeviceRepository.Instance }, pollingInterval);
        }
    }
}
