using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Remoting;
using System.Threading;
using GarriVel.CommandCenter.RemotingService;
using GarriVel.CommandCenter.RemotingService.Domain;
using Xunit;

namespace GalraLix.Tests.Remoting
{
    public class ApplicationLaunchWatcherTests
    {
        // The controller's watcher: hosted by the running service (a remoting proxy), else in this process.
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ReportsLaunchedProgramsUntilStopped(bool serviceRunning)
        {
            var service = new APIRemotingServiceClass();
            var launched = new List<string>();
            object watcher = null;
            using (TestEnvironment.Machine("CyberelX51"))
            {
                if (serviceRunning)
                    service.Start();
                ApplicationLaunchWatcherControllerClass.InitWatcher((sender, e) => { lock (launched) { launched.Add(e.Application); watcher = sender; } });
                try
                {
                    Process.Start("sleep", "3").Dispose();
                    for (int i = 0; i < 50 && !contains(launched, "sleep"); i++)
                        Thread.Sleep(100);
                    Assert.True(contains(launched, "sleep"));
                    Assert.Equal(serviceRunning, RemotingServices.IsTransparentProxy(watcher));

                    ApplicationLaunchWatcherControllerClass.StopAndDisableHookService();
                    lock (launched)
                        launched.Clear();
                    Process.Start("sleep", "3").Dispose();
                    Thread.Sleep(1500);
                    Assert.False(contains(launched, "sleep"));
                }
                finally
                {
                    ApplicationLaunchWatcherControllerClass.ReleaseWatcher();
                    service.Stop();
                }
            }
        }

        private static bool contains(List<string> launched, string application)
        {
            lock (launched)
                return launched.Contains(application);
        }
    }
}
