namespace GarriVel.GalraLix.Tools.Classes
{
    public static class ObjectFactory
    {
        public static GalraLixDeviceRepository NewGalraLixDeviceRepository()
        {
            return new GalraLixDeviceRepository();
        }
    }
}
