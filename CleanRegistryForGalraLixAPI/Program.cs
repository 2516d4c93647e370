/*
 * Removes COM class registrations for two CLSIDs and their ProgIDs from HKEY_CLASSES_ROOT and from
 * HKEY_LOCAL_MACHINE\SOFTWARE\Classes, including the Wow6432Node paths. Main calls deleteSubKey
 * once per path, in sequence. deleteSubKey catches its own errors, so a missing or inaccessible
 * key doesn't stop the later deletions.
 */
namespace CleanRegistryForGalraLixAPI
{
    using Microsoft.Win32;
    using System;

    internal class Program
    {
        private static void Main(string[] args)
        {
            try
            {
                // Each CLSID is paired with its ProgID and its Wow6432Node copy. The calls are
                // independent, so their order doesn't matter.
                deleteSubKey(Registry.ClassesRoot, @"CLSID\{8B082B18-A6E1-4298-930A-0FCAE616D1AA}");
                deleteSubKey(Registry.ClassesRoot, @"LightFX.LightFXController");
                deleteSubKey(Registry.ClassesRoot, @"Wow6432Node\CLSID\{8B082B18-A6E1-4298-930A-0FCAE616D1AA}");

                deleteSubKey(Registry.ClassesRoot, @"CLSID\{B17D73E3-0895-488F-9380-BDC8F82F2E25}");
                deleteSubKey(Registry.ClassesRoot, @"LightFXConfigurator.Classes.LightFXConfigurationController");
                deleteSubKey(Registry.ClassesRoot, @"Wow6432Node\CLSID\{B17D73E3-0895-488F-9380-BDC8F82F2E25}");
     


                deleteSubKey(Registry.LocalMachine, @"SOFTWARE\Classes\CLSID\{8B082B18-A6E1-4298-930A-0FCAE616D1AA}");
                deleteSubKey(Registry.LocalMachine, @"SOFTWARE\Classes\LightFX.LightFXController");
                deleteSubKey(Registry.LocalMachine, @"SOFTWARE\Classes\Wow6432Node\CLSID\{8B082B18-A6E1-4298-930A-0FCAE616D1AA}");

                // Wow6432Node is tried in both positions, under Classes and directly under
                // SOFTWARE.
                deleteSubKey(Registry.LocalMachine, @"SOFTWARE\Wow6432Node\Classes\CLSID\{8B082B18-A6E1-4298-930A-0FCAE616D1AA}");

                deleteSubKey(Registry.LocalMachine, @"SOFTWARE\Classes\CLSID\{B17D73E3-0895-488F-9380-BDC8F82F2E25}");
                deleteSubKey(Registry.LocalMachine, @"SOFTWARE\Classes\LightFXConfigurator.Classes.LightFXConfigurationController");
                deleteSubKey(Registry.LocalMachine, @"SOFTWARE\Classes\Wow6432Node\CLSID\{B17D73E3-0895-488F-9380-BDC8F82F2E25}");

                deleteSubKey(Registry.LocalMachine, @"SOFTWARE\Wow6432Node\Classes\CLSID\{B17D73E3-0895-488F-9380-BDC8F82F2E25}");
            }
            catch (Exception ex)
            {
                // Reached only for errors thrown outside deleteSubKey, since that method catches
                // everything itself.
                Console.WriteLine(ex.Message);
            }
        }

        private static void deleteSubKey(RegistryKey root, string key)
        {
            // Any failure, such as lacking rights, is silently ignored and not reported.
            try
            {
                // Opening the key only checks whether it exists; null means there is nothing to
                // delete.
                RegistryKey subKey = root.OpenSubKey(key, true);

                if (subKey != null)
                {
                    // The handle is needed only for that check and is released before the whole
                    // tree, subkeys included, is deleted.
                    subKey.Close();
                    root.DeleteSubKeyTree(key);
                }
            }
            catch { }
        }
    }
}
