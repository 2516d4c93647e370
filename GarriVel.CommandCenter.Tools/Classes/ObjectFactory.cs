namespace GarriVel.CommandCenter.Tools.Classes
{
    public static partial class ObjectFactory
    {
        public static ModelProvider NewModelProvider()
        {
            return new ModelProviderClass();
        }
    }
}
