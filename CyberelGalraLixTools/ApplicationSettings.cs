using System;
using System.IO;
using Microsoft.Win32;

namespace GarriVel.GalraLix.Tools
{
    /// <summary>
    /// Settings shared by the controller, the editor and the support service, kept as values of
    /// HKCU\Software\Cyberel\Cyberel GalraLix. A path value that is absent falls back to its default.
    /// </summary>
    public static class ApplicationSettings
    {
        public const string REGISTRY_KEY = @"Software\Cyberel\Cyberel GalraLix";

        public static bool GoDarkModeActive
        {
            get { return readBool("GoDarkModeActive", false); }
            set { write("GoDarkModeActive", value ? 1 : 0); }
        }

        public static bool Disabled
        {
            get { return readBool("Disabled", false); }
            set { write("Disabled", value ? 1 : 0); }
        }

        public static bool EnableAPIAccess
        {
            get { return readBool("EnableAPIAccess", true); }
            set { write("EnableAPIAccess", value ? 1 : 0); }
        }

        public static bool IncludeFixedZonesInGoDark
        {
            get { return readBool("IncludeFixedZonesInGoDark", false); }
            set { write("IncludeFixedZonesInGoDark", value ? 1 : 0); }
        }

        public static DimLigths DimLigths
        {
            get { return (DimLigths)Convert.ToInt32(read("DimLigths", (int)DimLigths.NEVER)); }
            set { write("DimLigths", (int)value); }
        }

        public static string ProductName
        {
            get { return (string)read("ProductName", "Cyberel GalraLix"); }
        }

        /// <summary>The folder of the installed programs (where this library is), ending with a path separator.</summary>
        public static string StartupPath
        {
            get { return (string)read("StartupPath", Path.GetDirectoryName(new Uri(typeof(ApplicationSettings).Assembly.CodeBase).LocalPath) + Path.DirectorySeparatorChar); }
        }

        public static string ControllerFullName
        {
            get { return (string)read("ControllerFullName", Path.Combine(StartupPath, "GarriVel.GalraLix.Controller.exe")); }
        }

        /// <summary>The folder of the user's themes (.ath).</summary>
        public static string MyDocumentsPath
        {
            get { return (string)read("MyDocumentsPath", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "GalraLix")); }
        }

        /// <summary>The folder of the shipped themes (.apt).</summary>
        public static string PredefinedThemesPath
        {
            get { return (string)read("PredefinedThemesPath", Path.Combine(StartupPath, "PredefinedThemes")); }
        }

        /// <summary>The folder of the per-model data files.</summary>
        public static string ModelsPath
        {
            get { return (string)read("ModelsPath", Path.Combine(StartupPath, "Models")); }
        }

        public static string DllResourceFileName
        {
            get { return (string)read("DllResourceFileName", "CyberelGalraLixModelResources"); }
        }

        public static bool IsInDesignMode
        {
            get { return System.ComponentModel.LicenseManager.UsageMode == System.ComponentModel.LicenseUsageMode.Designtime; }
        }

        private static bool readBool(string name, bool defaultValue)
        {
            return Convert.ToInt32(read(name, defaultValue ? 1 : 0)) != 0;
        }

        private static object read(string name, object defaultValue)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(REGISTRY_KEY, false))
            {
                object value = key == null ? null : key.GetValue(name);
                return value ?? defaultValue;
            }
        }

        private static void write(string name, object value)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(REGISTRY_KEY))
            {
                key.SetValue(name, value);
            }
        }
    }

    /// <summary>When the lights are dimmed: the stored form of the two dim menu items of the controller.</summary>
    public enum DimLigths
    {
        NEVER = 0,
        ALWAYS_BATTERY_ONLY = 1,
        ALWAYS_BATTERY_IN_BOTH = 2,
        BATTERY_ALWAYS_IN_BOTH = 3
    }
}
