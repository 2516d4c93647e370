using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace GarriVel.CommandCenter.Tools
{
    /// <summary>
    /// A companion program a program starts with: its file, arguments, and how many milliseconds it is
    /// given to come up before the next one starts.
    /// </summary>
    public interface RequiredAppArgs
    {
        string FileName { get; }
        string Arguments { get; }
        int StartupDelay { get; }
    }
}

namespace GarriVel.CommandCenter.Tools.Classes
{
    public class RequiredAppArgsClass : RequiredAppArgs
    {
        public RequiredAppArgsClass(string fileName, string arguments, int startupDelay)
        {
            FileName = fileName;
            Arguments = arguments;
            StartupDelay = startupDelay;
        }

        public string FileName { get; private set; }
        public string Arguments { get; private set; }
        public int StartupDelay { get; private set; }
    }

    /// <summary>
    /// Starts the companion programs in order; one already running, or not installed, is skipped.
    /// </summary>
    public class RequiredApplicationsLauncherApp
    {
        private readonly List<RequiredAppArgs> applications;

        public RequiredApplicationsLauncherApp(List<RequiredAppArgs> applications)
        {
            this.applications = applications;
        }

        public void LaunchApplications()
        {
            foreach (RequiredAppArgs application in applications)
            {
                if (!File.Exists(application.FileName)
                    || ApplicationInstances.IsApplicationInstanceRunning(Path.GetFileNameWithoutExtension(application.FileName)))
                {
                    continue;
                }

                Process.Start(new ProcessStartInfo(application.FileName, application.Arguments)
                {
                    UseShellExecute = false,
                    WorkingDirectory = Path.GetDirectoryName(application.FileName)
                });
                if (application.StartupDelay > 0)
                {
                    Thread.Sleep(application.StartupDelay);
                }
            }
        }
    }
}
