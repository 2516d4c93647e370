using System;

namespace GarriVel.GalraLix.DeviceDiscovery.Classes
{
    /// <summary>
    /// What a DeviceWatcher saw change; the arguments of its DevicesChanged event.
    /// </summary>
    public class DevicesChangedEventArgs : EventArgs
    {
        public DevicesChangedEventArgs(DeviceChangeType changeType)
        {
            ChangeType = changeType;
        }

        public DeviceChangeType ChangeType { get; private set; }
    }
}
