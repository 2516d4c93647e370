/*
 * Contract for a watcher that raises DevicesChanged and is controlled through start, stop, pause
 * and resume calls.
 */
using GarriVel.MasterIOBoard.Communication;
using GarriVel.GalraLix.DeviceDiscovery.Classes;

namespace GarriVel.GalraLix.DeviceDiscovery
{
    public interface DeviceWatcher
    {
        event DevicesChangedEventHandler DevicesChanged;
        void Start();
        void Stop();
        void Pause();
        void Resume();
    }
}
