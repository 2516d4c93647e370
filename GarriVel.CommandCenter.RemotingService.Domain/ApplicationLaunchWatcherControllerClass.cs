using System;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Threading;
using GarriVel.CommandCenter.RemotingService.Domain.Classes;

namespace GarriVel.CommandCenter.RemotingService.Domain
{
    /// <summary>
    /// Client side of the application launch watcher: uses the watcher hosted by the Command Center remoting
    /// service (tcp://localhost:45520) when it runs, else one in this process, and polls it every half second
    /// to raise the handler once per launched application.
    /// </summary>
    public static class ApplicationLaunchWatcherControllerClass
    {
        private const string WATCHER_URL = "tcp://localhost:45520/ApplicationLaunchWatcher_SERVER";
        private const int POLL_INTERVAL = 500;

        private static readonly object sync = new object();
        private static TcpClientChannel channel;
        private static ApplicationLaunchWatcherClass watcher;
        private static bool watcherIsLocal;
        private static EventHandler<ApplicationLaunchedEventArgs> launched;
        private static Timer timer;
        private static int position;

        public static void InitWatcher(EventHandler<ApplicationLaunchedEventArgs> handler)
        {
            lock (sync)
            {
                ReleaseWatcher();
                connect();
                launched = handler;
                StartHookService();
            }
        }

        /// <summary>
        /// Reports the launches from now on (again after StopAndDisableHookService).
        /// </summary>
        public static void StartHookService()
        {
            lock (sync)
            {
                if (watcher == null || timer != null)
                    return;
                try
                {
                    position = watcher.LaunchCount;
                }
                catch (Exception)
                {
                    useLocalWatcher();
                }
                timer = new Timer(poll, null, POLL_INTERVAL, Timeout.Infinite);
            }
        }

        public static void StopAndDisableHookService()
        {
            lock (sync)
            {
                if (timer != null)
                {
                    timer.Dispose();
                    timer = null;
                }
            }
        }

        public static void ReleaseWatcher()
        {
            lock (sync)
            {
                StopAndDisableHookService();
                if (watcherIsLocal)
                    watcher.Dispose();
                watcher = null;
                watcherIsLocal = false;
                launched = null;
            }
        }

        // The hosted watcher's proxy; StartHookService's first call to it falls back to a local watcher when the service does not answer.
        private static void connect()
        {
            try
            {
                if (channel == null)
                {
                    channel = new TcpClientChannel("CommandCenter_tcp_" + DateTime.Now.Ticks, new BinaryClientFormatterSinkProvider());
                    ChannelServices.RegisterChannel(channel, false);
                }
                watcher = (ApplicationLaunchWatcherClass)Activator.GetObject(typeof(ApplicationLaunchWatcherClass), WATCHER_URL);
            }
            catch (Exception)
            {
                useLocalWatcher();
            }
        }

        // The service is not running (or stopped): watch from this process.
        private static void useLocalWatcher()
        {
            watcher = new ApplicationLaunchWatcherClass();
            watcherIsLocal = true;
            position = 0;
        }

        private static void poll(object state)
        {
            string[] applications;
            EventHandler<ApplicationLaunchedEventArgs> handler;
            object sender;
            lock (sync)
            {
                if (timer == null)
                    return;
                try
                {
                    applications = watcher.GetLaunchedApplications(ref position);
                }
                catch (Exception)
                {
                    useLocalWatcher();
                    applications = new string[0];
                }
                handler = launched;
                sender = watcher;
                timer.Change(POLL_INTERVAL, Timeout.Infinite);
            }
            foreach (string application in applications)
                handler(sender, new ApplicationLaunchedEventArgs(application));
        }
    }
}
