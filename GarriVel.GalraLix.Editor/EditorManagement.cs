/*
 * Declares the theme model that presenters edit. It opens, creates, saves, closes and activates
 * themes, tracks a modified flag, and raises events when that flag or the theme name changes.
 * Inside a theme it manages devices, the visualizations of each device model and the current one,
 * zones, tempo, working mode, power-status colors and preview data.
 */
using GarriVel.GalraLix.Editor.Classes;
using GarriVel.GalraLix.Tools;
using System.Collections.Generic;
using System.Windows.Media;

namespace GarriVel.GalraLix.Editor
{
    public interface EditorManagement
    {
        event ThemeModifiedChangedEventHandler ModifiedChanged;
        event ThemeNameChangedEventHandler ThemeNameChanged;

        bool Modified { get; }
        string ThemeName { get; }
        string ThemeFullName { get; }
        string ActiveThemeFullName { get; }
        int ThemeTempo { get; set; }

        WorkingMode ThemeMode { get; }
        Visualization CurrentVisualization { get; }

        bool IsThemeLoaded { get; }
        bool IsNewTheme { get; }

        bool IsQuickChangeTheme { get; }
        bool IsQuickChangeThemeActive { get; }

        int ActionsPerZoneAllowed { get; }
        int CurrentDeviceID { get; }
        string CurrentDevicePID { get; set; }

        /// <summary>
        /// Theme operations take a file name and a flag for showing messages. Most report success
        /// as a bool, while opening reports a LoadingThemeResult.
        /// </summary>
        bool SetThemeAsActive(string themeFileName, bool showError);
        bool IsActiveTheme(string themeFileName);
        LoadingThemeResult OpenTheme(string themeFileName, bool showMsg);
        LoadingThemeResult OpenActiveTheme(bool showMessage);
        bool CloseTheme();
        bool SaveTheme(string themeFileName, string themeName, bool showError);
        void SendActiveThemeNotification();

        bool CreateNewTheme(WorkingMode mode, int tempo);

        /// <summary>
        /// A visualization is addressed either by device model plus name or by the Visualization
        /// object itself.
        /// </summary>
        bool AddVisualization(string model, string name, string applicationName);
        bool RemoveVisualization(string model, string name);
        bool RemoveVisualization(Visualization visualization);
        void ChangeThemeTempo(int tempo);
        /// <summary>
        /// The current visualization can be picked by model and name, by model and
        /// VisualizationType, or by object; each overload returns a bool.
        /// </summary>
        bool SetCurrentVisualization(string model, string name);
        bool SetCurrentVisualization(string model, VisualizationType type);
        bool SetCurrentVisualization(Visualization visualization);
        Visualizations GetVisualizationsListCopy(string model);

        Zones GetDefaultZones(string model);

        /// <summary>
        /// Separate colors for the AC and DC power states.
        /// </summary>
        void SetPowerStatusColors(Color acColor, Color dcColor);

        Devices GetDevices();
        void UpdateDevicesInTheme(Device device);
        void UpdateDevicesInTheme(Devices devices);
        void SetCurrentDevice(string model);
        void RemoveDeviceFromTheme(Device device);
        void AddVisualization(Visualization application);
        int GetNextVisualizationID();
        void SetDevices(GalraLixDeviceRepository devices);
        void InternalRenameTheme(string file);

        bool IsValidTheme(string name);
        Zone GetZone(string zoneName);
        List<PreviewData> GetPreviewData();
        void SetThemeMode(WorkingMode mode);
    }
}
