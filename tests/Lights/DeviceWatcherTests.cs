using System.Collections.Generic;
using System.Threading;
using GarriVel.GalraLix.Communication;
using GarriVel.GalraLix.Communication.Andromeda.Classes;
using GarriVel.GalraLix.DeviceDiscovery;
using GarriVel.GalraLix.DeviceDiscovery.Classes;
using Xunit;

namespace GalraLix.Tests.Lights
{
    public class DeviceWatcherTests
    {
        private readonly List<GalraLixCapableDevice> given = new List<GalraLixCapableDevice>();
        private readonly DeviceWatcher watcher;
        private readonly AutoResetEvent changed = new AutoResetEvent(false);
        private string lastChange;

        public DeviceWatcherTests()
        {
            given.Add(GalraLixCapableDeviceRepository.Instance);
            watcher = new DeviceWatcherClass(() => given.ToArray(), 50);
            watcher.DevicesChanged += (sender, e) =>
            {
                lastChange = ((DevicesChangedEventArgs)e).ChangeType + " present=" + GalraLixCapableDeviceRepository.Instance.IsPresent;
                changed.Set();
            };
        }

        private string nextChange(int timeout)
        {
            return changed.WaitOne(timeout) ? lastChange : null;
        }

        [Fact]
        public void Watcher_ReportsADeviceThatDisappearsAndComesBack()
        {
            watcher.Start();
            try
            {
                Assert.True(GalraLixCapableDeviceRepository.Instance.IsPresent);
                given.Clear();
                Assert.Equal("AddedRemoved, Changed present=False", nextChange(2000));
                given.Add(GalraLixCapableDeviceRepository.Instance);
                Assert.Equal("AddedRemoved, Changed present=True", nextChange(2000));
            }
            finally
            {
                watcher.Stop();
            }
        }

        [Fact]
        public void Pause_HoldsChangesBackUntilResume()
        {
            watcher.Start();
            try
            {
                watcher.Pause();
                given.Clear();
                Assert.Null(nextChange(300));
                watcher.Resume();
                Assert.Equal("AddedRemoved, Changed present=False", nextChange(2000));
            }
            finally
            {
                watcher.Stop();
            }
        }
    }
}
