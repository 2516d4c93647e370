using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace GarriVel.CommandCenter.RemotingService.Domain.Classes
{
    /// <summary>
    /// Watches application launches by comparing the process list every half second and keeps the
    /// names (Process.ProcessName) of the last launches. Hosted by the Command Center remoting service as
    /// ApplicationLaunchWatcher_SERVER; each subscriber polls GetLaunchedApplications with its own position.
    /// </summary>
    public class ApplicationLaunchWatcherClass : MarshalByRefObject, IDisposable
    {
        private const int POLL_INTERVAL = 500;
        private const int KEPT_LAUNCHES = 64;

        private readonly List<string> launched = new List<string>();
        private int launchCount;
        private HashSet<int> knownIds;
        private Timer timer;

        public ApplicationLaunchWatcherClass()
        {
            knownIds = runningIds();
            timer = new Timer(poll, null, POLL_INTERVAL, Timeout.Infinite);
        }

        /// <summary>
        /// Number of launches seen so far: the position from which a new subscriber starts.
        /// </summary>
        public int LaunchCount
        {
            get { lock (launched) { return launchCount; } }
        }

        /// <summary>
        /// The applications launched since position (launches older than the last 64 are lost);
        /// position moves on to LaunchCount.
        /// </summary>
        public string[] GetLaunchedApplications(ref int position)
        {
            lock (launched)
            {
                int first = Math.Max(position, launchCount - launched.Count);
                position = launchCount;
                return first >= launchCount ? new string[0] : launched.GetRange(launched.Count - (launchCount - first), launchCount - first).ToArray();
            }
        }

        public void Dispose()
        {
            lock (launched)
            {
                if (timer != null)
                {
                    timer.Dispose();
                    timer = null;
                }
            }
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }

        private void poll(object state)
        {
            HashSet<int> ids = new HashSet<int>();
            foreach (Process process in Process.GetProcesses())
            {
                ids.Add(process.Id);
                if (!knownIds.Contains(process.Id))
                {
                    try
                    {
                        addLaunched(process.ProcessName);
                    }
                    catch (InvalidOperationException)
                    {
                        // Ended before its name could be read.
                    }
                }
                process.Dispose();
            }
            knownIds = ids;
            lock (launched)
            {
                if (timer != null)
                    timer.Change(POLL_INTERVAL, Timeout.Infinite);
            }
        }

        private void addLaunched(string application)
        {
            lock (launched)
            {
                launched.Add(application);
                if (launched.Count > KEPT_LAUNCHES)
                    launched.RemoveAt(0);
                launchCount++;
            }
        }

        private static HashSet<int> runningIds()
        {
            HashSet<int> ids = new HashSet<int>();
            foreach (Process process in Process.GetProcesses())
            {
                ids.Add(process.Id);
                process.Dispose();
            }
            return ids;
        }
    }
}
