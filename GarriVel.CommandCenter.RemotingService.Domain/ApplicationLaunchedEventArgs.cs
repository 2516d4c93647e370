using System;

namespace GarriVel.CommandCenter.RemotingService.Domain
{
    public class ApplicationLaunchedEventArgs : EventArgs
    {
        public ApplicationLaunchedEventArgs(string application)
        {
            Application = application;
        }

        /// <summary>
        /// The launched application's process name (Process.ProcessName: the file name without extension).
        /// </summary>
        public string Application { get; private set; }
    }
}
