namespace LightFXConfigurator.Classes.Factories
{
    public static class Factory
    {
        public static IAppFXConfigurationReader CreateNewAppFXConfigurationReader()
        {
            return new AppFXConfigurationReader();
        }
    }
}
