using System;
using System.Linq;
using System.Net.Sockets;
using System.Runtime.Remoting;
using GarriVel.CommandCenter.RemotingService;
using GarriVel.CommandCenter.RemotingService.Domain;
using GarriVel.CommandCenter.RemotingService.Domain.Classes;
using Xunit;

namespace GalraLix.Tests.Remoting
{
    public class RemotingServiceTests
    {
        // Well-known types stay registered for the life of an AppDomain: each machine gets its own.
        [Theory]
        [InlineData("CyberelX51", "ApplicationLaunchWatcher_SERVER")]
        [InlineData("AuroraR4", "APIRepository_0513_SERVER ApplicationLaunchWatcher_SERVER ThermalMonitor_SERVER")]
        [InlineData("M18xR2", "APIRepository_0518_SERVER ApplicationLaunchWatcher_SERVER KeypadProfileManager_SERVER MacroRecordingSynchronizer_SERVER")]
        public void HostsTheMachinesServicesAndRestarts(string machine, string hosted)
        {
            using (TestEnvironment.Machine(machine))
            {
                AppDomain domain = AppDomain.CreateDomain(machine, null, AppDomain.CurrentDomain.SetupInformation);
                try
                {
                    var probe = (ServiceProbe)domain.CreateInstanceAndUnwrap(typeof(ServiceProbe).Assembly.FullName, typeof(ServiceProbe).FullName);
                    Assert.Equal(hosted + " | stopped | served", probe.StartStopStart());
                }
                finally
                {
                    AppDomain.Unload(domain);
                }
            }
        }
    }

    public class ServiceProbe : MarshalByRefObject
    {
        public string StartStopStart()
        {
            var service = new APIRemotingServiceClass();
            service.Start();
            string hosted = string.Join(" ", RemotingConfiguration.GetRegisteredWellKnownServiceTypes().Select(t => t.ObjectUri).OrderBy(u => u, StringComparer.Ordinal));
            service.Stop();
            string stopped = callWatcher() ? "served" : "stopped";
            service.Start();
            try
            {
                return hosted + " | " + stopped + " | " + (callWatcher() ? "served" : "stopped");
            }
            finally
            {
                service.Stop();
            }
        }

        private static bool callWatcher()
        {
            try
            {
                var watcher = (ApplicationLaunchWatcherClass)Activator.GetObject(typeof(ApplicationLaunchWatcherClass), "tcp://localhost:45520/ApplicationLaunchWatcher_SERVER");
                return watcher.LaunchCount >= 0;
            }
            catch (RemotingException)
            {
                return false;
            }
            catch (SocketException)
            {
                return false;
            }
        }
    }
}
