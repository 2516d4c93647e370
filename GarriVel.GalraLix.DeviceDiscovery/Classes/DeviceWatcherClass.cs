using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GarriVel.GalraLix.Communication;
using GarriVel.MasterIOBoard.Communication;

namespace GarriVel.GalraLix.DeviceDiscovery.Classes
{
    /// <summary>
    /// Polls the devices a factory gives. A device the factory gives is installed; an installed device whose connection
    /// reports CONNECTED is present. A device that appears or disappears raises AddedRemoved, a device installed or
    /// uninstalled raises Changed (both in one poll: AddedRemoved | Changed). Start takes the first state silently;
    /// Pause stops polling, Resume polls at once (reporting what changed meanwhile) and goes on.
    /// </summary>
    public class DeviceWatcherClass : DeviceWatcher
    {
        private readonly Func<IEnumerable<GalraLixCapableDevice>> devicesProvider;
        private readonly int pollingInterval;
        private readonly object sync = new object();
        private Timer timer;
        private HashSet<GalraLixCapableDevice> installed = new HashSet<GalraLixCapableDevice>();
        private HashSet<GalraLixCapableDevice> present = new HashSet<GalraLixCapableDevice>();

        public event DevicesChangedEventHandler DevicesChanged;

        public DeviceWatcherClass(Func<IEnumerable<GalraLixCapableDevice>> devicesProvider, int pollingInterval)
        {
            this.devicesProvider = devicesProvider;
            this.pollingInterval = pollingInterval;
        }

        public void Start()
        {
            lock (sync)
            {
                if (timer != null) return;
                poll();
                timer = new Timer(tick, null, pollingInterval, pollingInterval);
            }
        }

        public void Stop()
        {
            lock (sync)
            {
                if (timer == null) return;
                timer.Dispose();
                timer = null;
                installed.Clear();
                present.Clear();
            }
        }

        public void Pause()
        {
            lock (sync)
            {
                timer?.Change(Timeout.Infinite, Timeout.Infinite);
            }
        }

        public void Resume()
        {
            lock (sync)
            {
                timer?.Change(0, pollingInterval);
            }
        }

        private void tick(object state)
        {
            if (!Monitor.TryEnter(sync)) return;
            DeviceChangeType change;
            try
            {
                if (timer == null) return;
                change = poll();
            }
            finally
            {
                Monitor.Exit(sync);
            }
            if (change != DeviceChangeType.None)
                DevicesChanged?.Invoke(this, new DevicesChangedEventArgs(change));
        }

        private DeviceChangeType poll()
        {
            var nowInstalled = new HashSet<GalraLixCapableDevice>(devicesProvider().Where(device => device != null));
            var nowPresent = new HashSet<GalraLixCapableDevice>(nowInstalled.Where(isConnected));

            DeviceChangeType change = DeviceChangeType.None;
            if (!nowPresent.SetEquals(present)) change |= DeviceChangeType.AddedRemoved;
            if (!nowInstalled.SetEquals(installed)) change |= DeviceChangeType.Changed;

            foreach (GalraLixCapableDevice device in installed.Union(nowInstalled))
            {
                device.IsInstalled = nowInstalled.Contains(device);
                device.IsPresent = nowPresent.Contains(device);
            }
            installed = nowInstalled;
            present = nowPresent;
            return change;
        }

        private static bool isConnected(GalraLixCapableDevice device)
        {
            try
            {
                return device.Status == DeviceStatus.CONNECTED;
            }
            catch
            {
                return false;
            }
        }
    }
}
