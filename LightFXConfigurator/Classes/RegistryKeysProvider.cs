namespace LightFXConfigurator.Classes
{
    using System.Collections.Generic;
    using Microsoft.Win32;

    /// <summary>
    /// The registry roots a configuration can name as the key under which its application is
    /// registered.
    /// </summary>
    public static class RegistryKeysProvider
    {
        public static List<string> GetRegistryKeys()
        {
            return new List<string>
            {
                Registry.ClassesRoot.Name, Registry.CurrentUser.Name, Registry.LocalMachine.Name,
                Registry.Users.Name, Registry.CurrentConfig.Name
            };
        }
    }
}
