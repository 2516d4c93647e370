using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace GarriVel.ThermalControls.Tools.Classes
{
    /// <summary>
    /// An event known by name to every program of the product (across processes on Windows, inside one
    /// process under Mono), reached through a handle as the Win32 wait functions take it.
    /// </summary>
    public class NamedEvent
    {
        public const uint WAIT_TIMEOUT = 0x102;
        public const uint WAIT_FAILED = 0xFFFFFFFF;

        private static readonly Dictionary<IntPtr, EventWaitHandle> openHandles = new Dictionary<IntPtr, EventWaitHandle>();
        private static long lastHandle;
        private EventWaitHandle handle;

        /// <summary>
        /// manualReset: a signal stays until it is reset, else it ends with the first wait it releases.
        /// create: make the event when no program has it yet, else only open an existing one (when there
        /// is none, EventHnd is zero and Set does nothing).
        /// </summary>
        public NamedEvent(string name, bool manualReset, bool create)
        {
            Name = name;
            if (create)
            {
                handle = new EventWaitHandle(false, manualReset ? EventResetMode.ManualReset : EventResetMode.AutoReset, name);
            }
            else if (!EventWaitHandle.TryOpenExisting(name, out handle))
            {
                return;
            }

            // A number of its own per opening: one process opening an event twice gets two handles.
            EventHnd = new IntPtr(Interlocked.Increment(ref lastHandle));
            lock (openHandles)
            {
                openHandles[EventHnd] = handle;
            }
        }

        public string Name { get; private set; }

        public IntPtr EventHnd { get; private set; }

        public void Set()
        {
            if (handle != null)
            {
                handle.Set();
            }
        }

        public void CloseHandle()
        {
            if (handle == null)
            {
                return;
            }

            lock (openHandles)
            {
                openHandles.Remove(EventHnd);
            }

            handle.Close();
            handle = null;
            EventHnd = IntPtr.Zero;
        }

        /// <summary>
        /// As Win32 WaitForMultipleObjects: the index of the (first) signalled event, WAIT_TIMEOUT, or
        /// WAIT_FAILED when a handle is not (or no longer) open.
        /// </summary>
        public static uint WaitForMultipleObjects(IntPtr[] handles, int milliseconds, bool waitAll)
        {
            WaitHandle[] waits;
            lock (openHandles)
            {
                if (!handles.All(openHandles.ContainsKey))
                {
                    return WAIT_FAILED;
                }

                waits = handles.Select(h => (WaitHandle)openHandles[h]).ToArray();
            }

            try
            {
                if (waitAll)
                {
                    return WaitHandle.WaitAll(waits, milliseconds) ? 0 : WAIT_TIMEOUT;
                }

                return (uint)WaitHandle.WaitAny(waits, milliseconds);
            }
            catch (ObjectDisposedException)
            {
                return WAIT_FAILED;
            }
        }
    }
}
