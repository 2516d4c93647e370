namespace GarriVel.GalraLix.Controller.Classes {
    using System;
    using System.Diagnostics;

    public enum LogLevel {
        DEBUG,
        INFO,
        ERROR
    }

    /// <summary>The controller's log, written to the trace listeners (Program adds the console).</summary>
    public static class LogManager {
        public static void Log(LogLevel level, string source, string message) {
            Trace.WriteLine(string.Format("{0:HH:mm:ss} {1} {2}: {3}", DateTime.Now, level, source, message));
        }

        public static void LogException(Exception e) {
            Log(LogLevel.ERROR, e.TargetSite == null ? "Controller" : e.TargetSite.Name, e.ToString());
        }
    }
}
