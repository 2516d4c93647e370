namespace GarriVel.CommandCenter.Tools.Classes
{
    public static class ObjectFactory
    {
        public static ModelProvider NewModelProvider()
        {
            return new ModelProviderClass();
        }
    }
}
