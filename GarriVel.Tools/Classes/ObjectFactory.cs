namespace GarriVel.Tools.Classes
{
    public static class ObjectFactory
    {
        public static UacAPI NewUacAPI()
        {
            return new UacAPI();
        }

        public static WMIModelReader NewWMIModelReader()
        {
            return new WMIModelReader();
        }

        public static PCSystemTypeReader NewPCSystemTypeReader()
        {
            return new PCSystemTypeReader();
        }
    }
}
