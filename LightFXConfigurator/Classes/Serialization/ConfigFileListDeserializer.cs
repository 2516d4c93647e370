namespace LightFXConfigurator.Classes.Serialization
{
    using System.Collections.Generic;
    using System.IO;
    using System.Xml.Serialization;
    using LightFXConfigurator.Classes.Registration;

    /// <summary>
    /// Reads the AppFX list file: the XML of a list of AppFXData.
    /// </summary>
    public class ConfigFileListDeserializer
    {
        internal static readonly XmlSerializer Xml = new XmlSerializer(typeof(List<AppFXData>));

        /// <summary>
        /// Null when the file does not exist.
        /// </summary>
        public List<AppFXData> Deserialize(string fileName)
        {
            if (!File.Exists(fileName))
                return null;
            using (var stream = File.OpenRead(fileName))
                return (List<AppFXData>)Xml.Deserialize(stream);
        }
    }
}
