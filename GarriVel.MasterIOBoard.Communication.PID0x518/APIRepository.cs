using System;

namespace GarriVel.MasterIOBoard.Communication.PID0x518
{
    /// <summary>
    /// The master I/O board (PID 0x0518) API hosted by the Command Center remoting service as
    /// APIRepository_0518_SERVER; nothing in this product calls a member of it yet.
    /// </summary>
    public class APIRepository : MarshalByRefObject
    {
        public override object InitializeLifetimeService()
        {
            return null;
        }
    }
}
