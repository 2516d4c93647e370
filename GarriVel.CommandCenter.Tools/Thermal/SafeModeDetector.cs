using System;

namespace GarriVel.CommandCenter.Tools
{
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
