using System.Threading;

namespace GarriVel.GalraLix.Tools
{
    /// <summary>
    /// An event known by name to every program of the product (across processes on Windows,
    /// inside one process under Mono). The first opener fixes the reset mode.
    /// </summary>
    public class NamedEvent
    {
        private readonly EventWaitHandle handle;

        public string Name { get; private set; }

        public WaitHandle Handle
        {
            get { return handle; }
        }

        public NamedEvent(string name, bool manualReset, bool initialState)
        {
            Name = name;
            handle = new EventWaitHandle(initialState, manualReset ? EventResetMode.ManualReset : EventResetMode.AutoReset, name);
        }

        public void Set()
        {
            handle.Set();
        }

        public void Reset()
        {
            handle.Reset();
        }

        public bool Wait(int milliseconds)
        {
            return handle.WaitOne(milliseconds);
        }
    }
}
