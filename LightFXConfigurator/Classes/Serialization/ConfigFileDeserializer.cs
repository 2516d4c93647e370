namespace LightFXConfigurator.Classes.Serialization
{
    using System.IO;
    using LightFXConfigurator.Classes.Data;

    /// <summary>
    /// Reads what ConfigFileSerializer writes, from a path (012, 006) or from the file content kept
    /// in the AppFX list (006).
    /// </summary>
    public class ConfigFileDeserializer : IConfigFileDeserializer
    {
        public AppFXConfiguration Deserialize(string fileNameOrContent)
        {
            if (string.IsNullOrEmpty(fileNameOrContent))
                return null;
            // '<' cannot start a file path, so such text is the content itself.
            TextReader reader = fileNameOrContent.TrimStart().StartsWith("<")
                ? (TextReader)new StringReader(fileNameOrContent)
                : File.OpenText(fileNameOrContent);
            using (reader)
                return (AppFXConfiguration)ConfigFileSerializer.Xml.Deserialize(reader);
        }
    }
}
