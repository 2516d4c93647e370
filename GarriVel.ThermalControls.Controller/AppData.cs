/*
 * Prepares the per-user settings folder and default XML files the first time any AppData member is
 * touched, and carries the last master board error recorded by BoardSwitchingEngine. Initialize
 * lets callers choose when that setup happens. SerializeTestFile writes an AppDataTestType sample
 * as XML.
 */
using System;
using System.Windows;
using System.IO;
using System.Xml.Serialization;
using GarriVel.ThermalControls.Tools;
using GarriVel.ThermalControls.Tools.Classes;

namespace GarriVel.ThermalControls.Controller
{
    /// <summary>
    /// Static class that holds data for SignalR, SettingsWindow, GadgetControl, Ticker
    /// </summary>
    public static partial class AppData
    {
        public static System.Threading.Mutex s_oneProcessMutex;

        //static constructor
        static AppData()
        {
            // Settings live in the per-user roaming application data folder. Files missing there
            // are copied once from defaults in the program's own folder. Existing files are
            // never overwritten.
            _appDataFolderPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "GarriVel\\CommandCenter\\Plugins\\Thermal\\1.0.0.0");
            _gadgetSettingsFilePath = Path.Combine(AppData.AppDataFolderPath, "GadgetSettings.xml");
            _pluginSettingsFilePath = Path.Combine(AppData.AppDataFolderPath, "PluginSettings.xml");
            // Only existence is checked, so a file that is present but empty or damaged is kept as
            // it is.
            if (File.Exists(_pluginSettingsFilePath) == false)
            {
                // CreateDirectory does nothing when the folder already exists, so repeating it in
                // each branch is harmless.
                System.IO.Directory.CreateDirectory(_appDataFolderPath);
                // File.Copy throws if the default file is missing from the startup folder. An
                // exception here surfaces as a TypeInitializationException, and AppData stays
                // unusable for the rest of the process.
                System.IO.File.Copy(Path.Combine(ApplicationSettings.StartupPath, "PluginSettings.xml"), _pluginSettingsFilePath);
            }
            if (File.Exists(_gadgetSettingsFilePath) == false)
            {
                System.IO.Directory.CreateDirectory(_appDataFolderPath);
                System.IO.File.Copy(Path.Combine(ApplicationSettings.StartupPath, "GadgetSettings.xml"), _gadgetSettingsFilePath);
            }            
        }
        /// <summary>
        /// The body is empty because calling any static member runs the static constructor first,
        /// so this call just triggers the file setup.
        /// </summary>
        public static void Initialize()
        {
        }
        public static void SerializeTestFile()
        {
            try
            {
                // The relative path resolves against the current working directory, not the app
                // data folder, and an existing file there is overwritten.
                using (var writer = new StreamWriter(@"LoadBalancingSettings.xml"))
                {
                    var serializer = new XmlSerializer((new AppDataTestType()).GetType());
                    var data = new AppDataTestType();
                    // The constructor fills in sample data, so the output shows the collection's
                    // XML layout.
                    serializer.Serialize(writer, data);
                    writer.Close();
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
