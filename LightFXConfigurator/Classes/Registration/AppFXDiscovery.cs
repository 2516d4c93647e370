namespace LightFXConfigurator.Classes.Registration
{
    using System.Collections.Generic;
    using System.Linq;
    using LightFXConfigurator.Classes.Serialization;

    public interface IAppFXDiscovery
    {
        IEnumerable<IAppFXData> Discover();
    }

    /// <summary>
    /// The applications registered in the AppFX list file; none when there is no list file.
    /// </summary>
    public class AppFXDiscovery : IAppFXDiscovery
    {
        public IEnumerable<IAppFXData> Discover()
        {
            List<AppFXData> list = new ConfigFileListDeserializer().Deserialize(AppFXsRegistrationFolderLocation.AppFXListFile);
            return list == null ? Enumerable.Empty<IAppFXData>() : list.Cast<IAppFXData>();
        }
    }
}
