using System;
using System.Linq;
using System.Threading;

namespace GarriVel.CommandCenter.Tools.Classes
{
    /// <summary>
    /// Polls the stored bank colours twice a second between Start and Stop and raises
    /// BankColorChanged (on a pool thread) when they differ from the last reading.
    /// </summary>
    public class BankColorSentinelClass : BankColorSentinel
    {
        private const int POLL_INTERVAL = 500;
        private readonly object sync = new object();
        private Timer timer;
        private string lastSnapshot;

        public event Action BankColorChanged;

        public void Start()
        {
            lock (sync)
            {
                lastSnapshot = snapshot();
                if (timer == null)
                {
                    timer = new Timer(poll, null, POLL_INTERVAL, POLL_INTERVAL);
                }
            }
        }

        public void Stop()
        {
            lock (sync)
            {
                if (timer != null)
                {
                    timer.Dispose();
                    timer = null;
                }
            }
        }

        private void poll(object state)
        {
            string current = snapshot();
            lock (sync)
            {
                if (timer == null || current == lastSnapshot)
                {
                    return;
                }
                lastSnapshot = current;
            }

            if (BankColorChanged != null)
            {
                BankColorChanged();
            }
        }

        private static string snapshot()
        {
            return string.Join(";", BankRegistry.ReadColors().Select(pair => pair.Key + "=" + pair.Value));
        }
    }
}
