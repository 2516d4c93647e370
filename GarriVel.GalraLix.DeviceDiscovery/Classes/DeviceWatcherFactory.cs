using GarriVel.GalraLix.Communication.Andromeda.Classes;

namespace GarriVel.GalraLix.DeviceDiscovery.Classes
{
    public static class DeviceWatcherFactory
    {
        /// <summary>
        /// A watcher over the lights devices the device factory gives (the Andromeda device), polling every 2 s.
        /// </summary>
        public static DeviceWatcher NewDeviceWatcher()
        {
            return new DeviceWatcherClass(() => new[] { GalraLixCapableDeviceRepository.Instance }, 2000);
        }
    }
}
