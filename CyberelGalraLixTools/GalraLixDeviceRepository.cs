using System;
using System.Collections.Generic;
using System.Linq;
using GarriVel.GalraLix.Communication;
using GarriVel.GalraLix.Communication.Andromeda.Classes;
using GarriVel.GalraLix.DeviceDiscovery;
using GarriVel.GalraLix.DeviceDiscovery.Classes;

namespace GarriVel.GalraLix.Tools
{
    /// <summary>
    /// The lights devices of this machine (the Andromeda device of 002), kept up to date by the
    /// device watcher of 003. The main device is the present one of the lowest device type.
    /// </summary>
    public class GalraLixDeviceRepository : IDisposable
    {
        private readonly DeviceWatcher watcher;

        /// <summary>Raised (on the watcher's thread) when a device appears or disappears.</summary>
        public event DevicesAddedRemovedEventHandler DevicesAddedRemoved;

        public List<GalraLixCapableDevice> AllDevices { get; private set; }

        public GalraLixCapableDevice MainDevice
        {
            get { return AllDevices.Where(device => device.IsPresent).OrderBy(device => device.DeviceType).FirstOrDefault(); }
        }

        internal List<string> PresentModels
        {
            get { return AllDevices.Where(device => device.IsPresent).Select(device => device.Model).ToList(); }
        }

        public GalraLixDeviceRepository()
        {
            AllDevices = new List<GalraLixCapableDevice> { GalraLixCapableDeviceRepository.Instance };
            watcher = DeviceWatcherFactory.NewDeviceWatcher();
            watcher.DevicesChanged += watcherDevicesChanged;
            // The first poll marks which devices are present, before the constructor returns.
            watcher.Start();
        }

        public void PauseMonitoring()
        {
            watcher.Pause();
        }

        public void ResumeMonitoring()
        {
            watcher.Resume();
        }

        public void Dispose()
        {
            watcher.DevicesChanged -= watcherDevicesChanged;
            watcher.Stop();
        }

        private void watcherDevicesChanged(object sender, EventArgs e)
        {
            DevicesChangedEventArgs args = e as DevicesChangedEventArgs;
            if (args != null && (args.ChangeType & DeviceChangeType.AddedRemoved) != 0 && DevicesAddedRemoved != null)
            {
                DevicesAddedRemoved();
            }
        }
    }
}
