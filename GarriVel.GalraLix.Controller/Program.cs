namespace GarriVel.GalraLix.Controller {
    using System;
    using System.Diagnostics;
    using System.Windows.Forms;

    internal static class Program {
        /// <summary>
        /// The tray controller: the form stays hidden and lives in the notification area until Exit.
        /// </summary>
        [STAThread]
        private static void Main() {
            // The controller's log (LogManager, "DETECTIONS ...") goes to the standard error stream.
            Trace.Listeners.Add(new ConsoleTraceListener(true));
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new ControllerMainForm());
        }
    }
}
