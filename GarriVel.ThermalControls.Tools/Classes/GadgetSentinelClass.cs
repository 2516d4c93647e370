using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace GarriVel.ThermalControls.Tools.Classes
{
    /// <summary>
    /// Watches the stored gadgets twice a second between Start and Stop: a gadget entry that appears raises
    /// GadgetAdded, one that goes raises GadgetRemoved (both on a pool thread). Entries present at Start
    /// count as known; moving a gadget raises nothing.
    /// </summary>
    public class GadgetSentinelClass
    {
        private const int POLL_INTERVAL = 500;
        private readonly object sync = new object();
        private readonly GadgetsReader reader = new GadgetsReader();
        private Timer timer;
        private Dictionary<string, GadgetData> known;

        public event GadgetEntryEventHandler GadgetAdded;
        public event GadgetEntryEventHandler GadgetRemoved;

        public void Start()
        {
            lock (sync)
            {
                known = reader.Read();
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
            List<GadgetData> added;
            List<GadgetData> removed;

            lock (sync)
            {
                if (timer == null)
                {
                    return;
                }

                Dictionary<string, GadgetData> current = reader.Read();
                added = current.Values.Where(g => !known.ContainsKey(g.ID)).ToList();
                removed = known.Values.Where(g => !current.ContainsKey(g.ID)).ToList();
                known = current;
            }

            foreach (GadgetData gadget in removed)
            {
                if (GadgetRemoved != null)
                {
                    GadgetRemoved(gadget);
                }
            }

            foreach (GadgetData gadget in added)
            {
                if (GadgetAdded != null)
                {
                    GadgetAdded(gadget);
                }
            }
        }
    }
}
