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

    public interface SafeModeDetector
    {
        bool IsSystemRunningInSafeMode { get; }
    }
}

namespace GarriVel.CommandCenter.Tools.Classes
{
    /// <summary>
    /// Windows names the safe boot option (MINIMAL, NETWORK, ...) in SAFEBOOT_OPTION only when it started in
    /// safe mode.
    /// </summary>
    public class SafeModeDetectorClass : SafeModeDetector
    {
        public bool IsSystemRunningInSafeMode
        {
            get { return !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("SAFEBOOT_OPTION")); }
        }
    }
}

namespace GarriVel.CommandCenter.Tools.Enumerations
{
    /// <summary>
    /// The sensor the Master IO board controls its fans by.
    /// </summary>
    public enum SensorTypes
    {
        Master,
        PRTD,
        NTC,
        AlienTherm
    }
}
