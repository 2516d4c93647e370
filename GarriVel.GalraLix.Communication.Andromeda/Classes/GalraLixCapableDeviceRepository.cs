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
                    ObjectFactory factory = new ObjectFactory();
                    instance = factory.NewGalraLixCapableDevice();
                }
                return instance;
            }
        }
    }
}
