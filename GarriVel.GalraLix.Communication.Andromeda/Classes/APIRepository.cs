/*
 * Hands out one APIClass per repository over remoting: Instance creates it on first read and
 * returns the same object afterwards, and the null lease keeps the repository from expiring.
 */
using System;
using GarriVel.MasterIOBoard.Communication;

namespace GarriVel.GalraLix.Communication.Andromeda.Classes
{
    public class APIRepository : MarshalByRefObject
    {
        private LightsAPI instance;

        public LightsAPI Instance
        {
            get
            {
                return instance ?? (instance = newInstance());
            }
        }

        private LightsAPI newInstance()
        {
            return new APIClass();
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }
    }
}
