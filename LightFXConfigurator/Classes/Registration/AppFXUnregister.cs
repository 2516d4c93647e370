namespace LightFXConfigurator.Classes.Registration
{
    using System.Collections.Generic;
    using System.IO;
    using LightFXConfigurator.Classes.Serialization;

    /// <summary>
    /// Takes an application out of the AppFX list file.
    /// </summary>
    public class AppFXUnregister
    {
        /// <summary>
        /// False when it was not registered.
        /// </summary>
        public bool Unregister(string appFXName)
        {
            string file = AppFXsRegistrationFolderLocation.AppFXListFile;
            List<AppFXData> list = new ConfigFileListDeserializer().Deserialize(file);
            if (list == null || list.RemoveAll(x => x.Name == appFXName) == 0)
                return false;
            using (var stream = File.Create(file))
                ConfigFileListDeserializer.Xml.Serialize(stream, list);
            return true;
        }
    }
}
