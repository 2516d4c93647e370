namespace LightFXConfigurator.Classes
{
    using System.Collections.Generic;
    using System.Linq;
    using Microsoft.Win32;

    /// <summary>
    /// The registry roots a configuration can name as the key under which its application is
    /// registered.
    /// </summary>
    public static class RegistryKeysProvider
    {
        internal static readonly RegistryKey[] Roots =
        {
            Registry.ClassesRoot, Registry.CurrentUser, Registry.LocalMachine, Registry.Users, Registry.CurrentConfig
        };

        public static List<string> GetRegistryKeys()
        {
            return Roots.Select(x => x.Name).ToList();
        }
    }
}
