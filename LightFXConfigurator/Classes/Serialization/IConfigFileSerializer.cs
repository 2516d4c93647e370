namespace LightFXConfigurator.Classes.Serialization
{
    using LightFXConfigurator.Classes.Data;

    public interface IConfigFileSerializer
    {
        /// <summary>
        /// Writes the configuration to the file; false when the file cannot be written.
        /// </summary>
        bool Serialize(AppFXConfiguration configuration, string fileName);
    }
}
