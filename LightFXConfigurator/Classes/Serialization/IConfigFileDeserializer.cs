namespace LightFXConfigurator.Classes.Serialization
{
    using LightFXConfigurator.Classes.Data;

    public interface IConfigFileDeserializer
    {
        /// <summary>
        /// Reads a configuration from a file path or from the file content itself (text starting
        /// with '&lt;'); null or empty gives null. Text that is no configuration throws.
        /// </summary>
        AppFXConfiguration Deserialize(string fileNameOrContent);
    }
}
