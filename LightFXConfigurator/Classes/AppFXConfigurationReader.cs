namespace LightFXConfigurator.Classes
{
    using System.IO;
    using System.Linq;
    using System.Text;
    using LightFXConfigurator.Classes.Data;
    using LightFXConfigurator.Classes.Registration;
    using LightFXConfigurator.Classes.Serialization;

    /// <summary>
    /// Reads the registration list file and the user's .afx files named after the applications
    /// (e.g. AlarmX.exe gives AlarmX.afx).
    /// </summary>
    internal class AppFXConfigurationReader : IAppFXConfigurationReader
    {
        public LFX_Result GetUserConfigurationFilePath(string appFXName, out StringBuilder path, int capacity)
        {
            path = new StringBuilder();
            AppFXData data = find(appFXName);
            if (data == null)
                return LFX_Result.LFX_Failure;
            string folder = AppFXsRegistrationFolderLocation.UserConfigurationFolder;
            string file = Path.Combine(folder, Path.ChangeExtension(appFXName, ".afx"));
            if (file.Length >= capacity)
                return LFX_Result.LFX_Error_BuffSize;
            if (!File.Exists(file))
            {
                Directory.CreateDirectory(folder);
                File.WriteAllText(file, data.OriginalConfigFile);
            }
            path.Append(file);
            return LFX_Result.LFX_Success;
        }

        public LFX_Result GetConfigurationEvent(string appFXName, int eventID, out uint[] colors, out uint keyPair, bool original)
        {
            colors = null;
            keyPair = 0;
            string source = null;
            StringBuilder path;
            if (original)
            {
                AppFXData data = find(appFXName);
                source = data == null ? null : data.OriginalConfigFile;
            }
            else if (GetUserConfigurationFilePath(appFXName, out path, 260) == LFX_Result.LFX_Success)
            {
                source = path.ToString();
            }
            AppFXConfiguration configuration = new ConfigFileDeserializer().Deserialize(source);
            Event found = configuration == null ? null : configuration.Events.FirstOrDefault(x => x.ID == eventID);
            if (found == null)
                return LFX_Result.LFX_Failure;
            colors = found.Colors.Select(x => x.Value).ToArray();
            keyPair = (uint)found.Category;
            return LFX_Result.LFX_Success;
        }

        private static AppFXData find(string appFXName)
        {
            var list = new ConfigFileListDeserializer().Deserialize(AppFXsRegistrationFolderLocation.AppFXListFile);
            return list == null ? null : list.Find(x => x.Name == appFXName);
        }
    }
}
