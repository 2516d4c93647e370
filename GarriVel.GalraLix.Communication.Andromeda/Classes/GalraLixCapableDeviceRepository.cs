/*
 * Keeps one device per process in a static field, created on first read of Instance by the
 * Andromeda ObjectFactory, which as a type of this namespace wins over the imported Core type of
 * that name.
 */
using GarriVel.MasterIOBoard.Communication.Core;

namespace GarriVel.GalraLix.Communication.Andromeda.Classes
{
    public class GalraLixCapableDeviceRepository
    {
        private static GalraLixCapableDevice instance;
        
        public static GalraLixCapableDevice Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ObjectFactory().NewGalraLixCapableDevice();
                }
                return instance;
            }
        }
    }
}
