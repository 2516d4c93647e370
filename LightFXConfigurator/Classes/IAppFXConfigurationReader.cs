namespace LightFXConfigurator.Classes
{
    using System.Text;

    /// <summary>
    /// Reads the AppFX configurations of the registered applications.
    /// </summary>
    public interface IAppFXConfigurationReader
    {
        /// <summary>
        /// The user's configuration file (.afx) of a registered application; the first call makes
        /// it from the original configuration. LFX_Failure when the application is not registered,
        /// LFX_Error_BuffSize when the path is not shorter than capacity.
        /// </summary>
        LFX_Result GetUserConfigurationFilePath(string appFXName, out StringBuilder path, int capacity);

        /// <summary>
        /// One event's colours and its category ID (keyPair), from the original configuration or
        /// from the user's; LFX_Failure when the application or the event is unknown.
        /// </summary>
        LFX_Result GetConfigurationEvent(string appFXName, int eventID, out uint[] colors, out uint keyPair, bool original);
    }
}
