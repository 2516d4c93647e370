using System;
using System.Threading;
using GarriVel.GalraLix.Tools;

namespace GarriVel.GalraLix.Editor.Tools
{
    /// <summary>
    /// Waits on a background thread for the controller's "loaded" and "quick-change theme set"
    /// signals and raises the matching event for each, between StartMonitoring and StopMonitoring.
    /// </summary>
    public class EditorEventManagerClass : EditorEventManager
    {
        private readonly NamedEvent controllerLoaded = new NamedEvent(ControllerStatusNamedEvents.CONTROLLER_LOADED, false, false);
        private readonly NamedEvent quickChangeActiveThemeSet = new NamedEvent(ControllerStatusNamedEvents.QUICK_CHANGE_ACTIVE_THEME_SET, false, false);
        private readonly ManualResetEvent stop = new ManualResetEvent(false);
        private Thread thread;

        public event EventHandler UpdateControllerLoadedArrived;
        public event EventHandler UpdateQuickChangeActiveThemeSetArrived;

        public void StartMonitoring()
        {
            if (thread != null)
            {
                return;
            }
            stop.Reset();
            thread = new Thread(monitor) { IsBackground = true, Name = "EditorEventManager" };
            thread.Start();
        }

        public void StopMonitoring()
        {
            if (thread == null)
            {
                return;
            }
            stop.Set();
            thread.Join();
            thread = null;
        }

        private void monitor()
        {
            WaitHandle[] handles = { stop, controllerLoaded.Handle, quickChangeActiveThemeSet.Handle };
            while (true)
            {
                switch (WaitHandle.WaitAny(handles))
                {
                    case 0:
                        return;
                    case 1:
                        raise(UpdateControllerLoadedArrived);
                        break;
                    case 2:
                        raise(UpdateQuickChangeActiveThemeSetArrived);
                        break;
                }
            }
        }

        private void raise(EventHandler handler)
        {
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
