namespace LightFXConfigurator.Classes.Serialization
{
    using System;
    using System.IO;
    using System.Xml.Serialization;
    using LightFXConfigurator.Classes.Data;

    /// <summary>
    /// Writes an .afx file: the XML of the AppFXConfiguration, the image as base64 bytes.
    /// </summary>
    public class ConfigFileSerializer : IConfigFileSerializer
    {
        internal static readonly XmlSerializer Xml = new XmlSerializer(typeof(AppFXConfiguration));

        public bool Serialize(AppFXConfiguration configuration, string fileName)
        {
            try
            {
                using (var stream = File.Create(fileName))
                    Xml.Serialize(stream, configuration);
                return true;
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                return false;
            }
        }
    }
}
