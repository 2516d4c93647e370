using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace GarriVel.CommandCenter.Tools
{
    public static class ApplicationInstances
    {
        /// <summary>
        /// True when another process runs under the given name (a second copy of a program).
        /// </summary>
        public static bool IsApplicationInstanceRunning(string appName)
        {
            int self = Process.GetCurrentProcess().Id;
            return Process.GetProcessesByName(appName).Any(p => p.Id != self);
        }
    }

    public static class GeneralSettings
    {
        /// <summary>
        /// The running controller's executable; its companions are installed beside it.
        /// </summary>
        public static string ControllerFullName
        {
            get { return (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).Location; }
        }
    }
}
