/*
 * Listens on a background thread for three named system events and turns each signal into an
 * action: a refresh callback, or setting Main.ProfilesEnabledByEvent to true or false. The
 * constructor starts monitoring at once. That creates the events, fills a handle array whose slot
 * order follows EventHandlerPosition, and starts the listener thread. The listener loops while the
 * shared listening flag is true, and StopMonitoring clears that flag and closes the event handles.
 */
using System;
using System.Threading;
using GarriVel.ThermalControls.Tools.Classes;

namespace GarriVel.ThermalControls.Controller.Classes
{
    public class EventManager
    {
        private NamedEvent refreshProfileControllerEvent;
        private NamedEvent enableProfilesInControllerEvent;
        private NamedEvent disableProfilesInControllerEvent;
        /// <summary>
        /// Shared between the caller's thread and the listener thread: it is set true before the
        /// thread starts and cleared by turnOffListeners, which ends the loop at its next check.
        /// </summary>
        private bool listening;
        private Thread eventsListenerThread;
        private IntPtr[] eventsHnd;

        /// <summary>
        /// Invoked on the listener thread, not the thread that built this object, with a null
        /// sender and null event arguments.
        /// </summary>
        public EventHandler RefreshProfileHandler;

        /// <summary>
        /// Each value is both the slot of an event's handle in eventsHnd and the value the switch
        /// in startListeningForEvents matches, so the two must stay in step.
        /// </summary>
        private enum EventHandlerPosition : uint
        {
            RefreshProfile = 0,
            EnableProfilesInController = 1,
            DisableProfilesInController = 2
        }

        public EventManager()
        {
            StartMonitoring();
        }

        /// <summary>
        /// Each event is created only while its field is still null, and its handle is stored at
        /// the slot its EventHandlerPosition names.
        /// </summary>
        private void setupListenersForEvents()
        {
            eventsHnd = new IntPtr[3];

            if (refreshProfileControllerEvent == null)
            {
                refreshProfileControllerEvent = new NamedEvent("REFRESH_PROFILE_CONTROLLER", false, true);
                eventsHnd[(int)EventHandlerPosition.RefreshProfile] = refreshProfileControllerEvent.EventHnd;
            }

            if (enableProfilesInControllerEvent == null)
            {
                enableProfilesInControllerEvent = new NamedEvent("ENABLE_PROFILESINCONTROLLER", false, true);
                eventsHnd[(int)EventHandlerPosition.EnableProfilesInController] = enableProfilesInControllerEvent.EventHnd;
            }

            if (disableProfilesInControllerEvent == null)
            {
                disableProfilesInControllerEvent = new NamedEvent("DISABLE_PROFILESINCONTROLLER", false, true);
                eventsHnd[(int)EventHandlerPosition.DisableProfilesInController] = disableProfilesInControllerEvent.EventHnd;
            }

            // The thread starts only after all three handles are in the array, since the loop
            // passes the whole array to every wait.
            eventsListenerThread = new Thread(startListeningForEvents);
            eventsListenerThread.Start();
        }


        private void startListeningForEvents()
        {
            while (listening)
            {

                // Any return value other than 0, 1 or 2 matches no case, so the loop goes round
                // and waits again.
                uint signaledIndex = NamedEvent.WaitForMultipleObjects(eventsHnd, 10, false);

                switch (signaledIndex)
                {
                    case (uint)EventHandlerPosition.RefreshProfile:
                        if (RefreshProfileHandler != null)
                        {
                            RefreshProfileHandler(null,null);
                        }
                        
                        break;

                    case (uint)EventHandlerPosition.EnableProfilesInController:
                        Main.ProfilesEnabledByEvent = true;
                        break;

                    case (uint)EventHandlerPosition.DisableProfilesInController:
                        Main.ProfilesEnabledByEvent = false;
                        break;
                }
            }
        }

        private void turnOffListeners()
        {
            // Makes every StopMonitoring call after the first do nothing.
            if (!listening)
                return;

            // The flag is cleared before the handles are closed, so the loop stops at its next
            // check.
            listening = false;

            if (refreshProfileControllerEvent != null)
            {
                refreshProfileControllerEvent.CloseHandle();
            }

            if (enableProfilesInControllerEvent != null)
            {
                enableProfilesInControllerEvent.CloseHandle();
            }

            if (disableProfilesInControllerEvent != null)
            {
                disableProfilesInControllerEvent.CloseHandle();
            }
        }

        public void StopMonitoring()
        {
            turnOffListeners();
        }

        private void StartMonitoring()
        {
            // Keeps a second call from creating another listener thread while the first is still
            // listening.
            if (listening)
                return;

            listening = true;

            setupListenersForEvents();
        }
    }
}
