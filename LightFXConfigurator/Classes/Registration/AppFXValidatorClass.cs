namespace LightFXConfigurator.Classes.Registration
{
    using System.IO;
    using System.Linq;
    using LightFXConfigurator.Classes.Data;
    using Microsoft.Win32;

    /// <summary>
    /// Tells whether the program a configuration describes is still installed: the registry value
    /// (RegistryKey root, SubKey, ValueName) names its folder and the Executable is in it.
    /// </summary>
    public class AppFXValidatorClass
    {
        public bool Exist(AppFXConfiguration configuration)
        {
            RegistryKey root = RegistryKeysProvider.Roots.FirstOrDefault(x => x.Name == configuration.RegistryKey);
            if (root == null || string.IsNullOrEmpty(configuration.SubKey))
                return false;
            using (RegistryKey key = root.OpenSubKey(configuration.SubKey))
            {
                string folder = key == null ? null : key.GetValue(configuration.ValueName) as string;
                if (string.IsNullOrEmpty(folder))
                    return false;
                return File.Exists(Path.Combine(folder, configuration.Executable ?? ""));
            }
        }
    }
}
