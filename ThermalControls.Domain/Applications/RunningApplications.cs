using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace GarriVel.ThermalControls.Domain.Applications
{
    public static class RunningApplications
    {
        /// <summary>
        /// True when a process of one of the given names (file names without extension, any case) runs.
        /// </summary>
        public static bool AnyRunning(IEnumerable<string> names)
        {
            var running = new HashSet<string>(Process.GetProcesses().Select(processName), StringComparer.OrdinalIgnoreCase);
            return names.Any(running.Contains);
        }

        /// <summary>
        /// Empty for a process that has exited meanwhile.
        /// </summary>
        private static string processName(Process process)
        {
            try
            {
                return process.ProcessName;
            }
            catch (InvalidOperationException)
            {
                return string.Empty;
            }
        }
    }
}
