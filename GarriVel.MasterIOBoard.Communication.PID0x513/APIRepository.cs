using System;

namespace GarriVel.MasterIOBoard.Communication.PID0x513
{
    /// <summary>
    /// The master I/O board (PID 0x0513) API hosted by the Command Center remoting service as
    /// APIRepository_0513_SERVER; nothing in this product calls a member of it yet.
    /// </summary>
    public class APIRepository : MarshalByRefObject
    {
        public override object InitializeLifetimeService()
        {
            return null;
        }
    }
}
