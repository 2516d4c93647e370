using System;
using System.Collections.Generic;

namespace GarriVel.GalraLix.Tools
{
    /// <summary>INTERIM (no device layer yet): no devices.</summary>
    public class GalraLixDeviceRepository : IDisposable
    {
        public event DevicesAddedRemovedEventHandler DevicesAddedRemoved;

        internal List<string> PresentModels
        {
            get { return new List<string>(); }
        }

        public void Dispose()
        {
        }
    }
}
