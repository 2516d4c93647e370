namespace GarriVel.GalraLix.Editor.Properties
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// The editor's texts (Properties/Resources.resx).
    /// </summary>
    public class Resources
    {
        private static ResourceManager resourceMan;

        internal Resources()
        {
        }

        public static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("GarriVel.GalraLix.Editor.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        public static CultureInfo Culture { get; set; }

        /// <summary>Add action</summary>
        public static string AddAction { get { return ResourceManager.GetString("AddAction", Culture); } }

        /// <summary>No more actions can be added to this zone</summary>
        public static string AddActionDisabled { get { return ResourceManager.GetString("AddActionDisabled", Culture); } }

        /// <summary>This device is not part of the theme. Do you want to add it to the theme?</summary>
        public static string AddDeviceToThemeQuestion { get { return ResourceManager.GetString("AddDeviceToThemeQuestion", Culture); } }

        /// <summary>Affect all zones of the desktop</summary>
        public static string AffectAllZonesDesktop { get { return ResourceManager.GetString("AffectAllZonesDesktop", Culture); } }

        /// <summary>Affect all zones of the laptop</summary>
        public static string AffectAllZonesMobile { get { return ResourceManager.GetString("AffectAllZonesMobile", Culture); } }

        /// <summary>Choose the colours each registered application shows for its events.</summary>
        public static string AppThemesDescrip { get { return ResourceManager.GetString("AppThemesDescrip", Culture); } }

        /// <summary>Application themes</summary>
        public static string AppThemesTitle { get { return ResourceManager.GetString("AppThemesTitle", Culture); } }

        /// <summary>The application {0} already has a visualization. Do you want to choose another application?</summary>
        public static string ApplicationExistQuestion { get { return ResourceManager.GetString("ApplicationExistQuestion", Culture); } }

        /// <summary>Please select an application.</summary>
        public static string ApplicationNotSelectedError { get { return ResourceManager.GetString("ApplicationNotSelectedError", Culture); } }

        /// <summary>Applications</summary>
        public static string Applications { get { return ResourceManager.GetString("Applications", Culture); } }

        /// <summary>Browse</summary>
        public static string Browse { get { return ResourceManager.GetString("Browse", Culture); } }

        /// <summary>Cancel</summary>
        public static string Cancel { get { return ResourceManager.GetString("Cancel", Culture); } }

        /// <summary>Color</summary>
        public static string Color { get { return ResourceManager.GetString("Color", Culture); } }

        /// <summary>Copy of {0}</summary>
        public static string CopyOf { get { return ResourceManager.GetString("CopyOf", Culture); } }

        /// <summary>Extend duration (tempo)</summary>
        public static string ExtentDurationInfo { get { return ResourceManager.GetString("ExtentDurationInfo", Culture); } }

        /// <summary>Fast</summary>
        public static string Fast { get { return ResourceManager.GetString("Fast", Culture); } }

        /// <summary>This feature is not available for a missing application</summary>
        public static string FeatureNotAvailable { get { return ResourceManager.GetString("FeatureNotAvailable", Culture); } }

        /// <summary>Choose the colours each registered game shows for its events.</summary>
        public static string GameThemesDescrip { get { return ResourceManager.GetString("GameThemesDescrip", Culture); } }

        /// <summary>Game themes</summary>
        public static string GameThemesTitle { get { return ResourceManager.GetString("GameThemesTitle", Culture); } }

        /// <summary>What are application themes?</summary>
        public static string HelpAppThemes { get { return ResourceManager.GetString("HelpAppThemes", Culture); } }

        /// <summary>What are game themes?</summary>
        public static string HelpGameThemes { get { return ResourceManager.GetString("HelpGameThemes", Culture); } }

        /// <summary>The active quick change theme was changed. Do you want to load it?</summary>
        public static string LoadQuickChangeActiveTheme { get { return ResourceManager.GetString("LoadQuickChangeActiveTheme", Culture); } }

        /// <summary>Loading...</summary>
        public static string Loading { get { return ResourceManager.GetString("Loading", Culture); } }

        /// <summary>The application is no longer installed. Do you want to remove its registration?</summary>
        public static string MissingAppFXQuestion { get { return ResourceManager.GetString("MissingAppFXQuestion", Culture); } }

        /// <summary>Missing applications</summary>
        public static string MissingApps { get { return ResourceManager.GetString("MissingApps", Culture); } }

        /// <summary>Missing games</summary>
        public static string MissingGames { get { return ResourceManager.GetString("MissingGames", Culture); } }

        /// <summary>Morph</summary>
        public static string Morph { get { return ResourceManager.GetString("Morph", Culture); } }

        /// <summary>Ok</summary>
        public static string Ok { get { return ResourceManager.GetString("Ok", Culture); } }

        /// <summary>On battery</summary>
        public static string OnBatteryInfo { get { return ResourceManager.GetString("OnBatteryInfo", Culture); } }

        /// <summary>The theme could not be opened.</summary>
        public static string OpenThemeError { get { return ResourceManager.GetString("OpenThemeError", Culture); } }

        /// <summary>The theme was made for another model. Some zones may not be shown.</summary>
        public static string OpeningWrongModelThemeError { get { return ResourceManager.GetString("OpeningWrongModelThemeError", Culture); } }

        /// <summary>Plugged in</summary>
        public static string PluggedInInfo { get { return ResourceManager.GetString("PluggedInInfo", Culture); } }

        /// <summary>Power status</summary>
        public static string PowerStatus { get { return ResourceManager.GetString("PowerStatus", Culture); } }

        /// <summary>Preview</summary>
        public static string Preview { get { return ResourceManager.GetString("Preview", Culture); } }

        /// <summary>Pulse</summary>
        public static string Pulse { get { return ResourceManager.GetString("Pulse", Culture); } }

        /// <summary>Remove action</summary>
        public static string RemoveAction { get { return ResourceManager.GetString("RemoveAction", Culture); } }

        /// <summary>The action cannot be removed</summary>
        public static string RemoveActionDisabled { get { return ResourceManager.GetString("RemoveActionDisabled", Culture); } }

        /// <summary>Do you want to remove the selected action?</summary>
        public static string RemoveActionQuestion { get { return ResourceManager.GetString("RemoveActionQuestion", Culture); } }

        /// <summary>Remove application</summary>
        public static string RemoveApplication { get { return ResourceManager.GetString("RemoveApplication", Culture); } }

        /// <summary>Only application visualizations can be removed</summary>
        public static string RemoveApplicationDisabled { get { return ResourceManager.GetString("RemoveApplicationDisabled", Culture); } }

        /// <summary>The device is not connected. Do you want to remove it from the theme?</summary>
        public static string RemoveDeviceFromToTheme { get { return ResourceManager.GetString("RemoveDeviceFromToTheme", Culture); } }

        /// <summary>Do you want to remove {0}?</summary>
        public static string RemoveItemQuestion { get { return ResourceManager.GetString("RemoveItemQuestion", Culture); } }

        /// <summary>Do you want to remove {0} from every device?</summary>
        public static string RemoveItemQuestionWithSync { get { return ResourceManager.GetString("RemoveItemQuestionWithSync", Culture); } }

        /// <summary>Restore all events</summary>
        public static string RestoreALLEventsInfo { get { return ResourceManager.GetString("RestoreALLEventsInfo", Culture); } }

        /// <summary>Restore the selected event</summary>
        public static string RestoreEventInfo { get { return ResourceManager.GetString("RestoreEventInfo", Culture); } }

        /// <summary>The application theme has changed. Do you want to save the changes?</summary>
        public static string SaveAPIChangesQuestion { get { return ResourceManager.GetString("SaveAPIChangesQuestion", Culture); } }

        /// <summary>Save as</summary>
        public static string SaveAs { get { return ResourceManager.GetString("SaveAs", Culture); } }

        /// <summary>The theme has changed. Do you want to save the changes?</summary>
        public static string SaveChangesQuestion { get { return ResourceManager.GetString("SaveChangesQuestion", Culture); } }

        /// <summary>A predefined theme cannot be overwritten. Do you want to save a copy?</summary>
        public static string SavePredefinedThemeQuestion { get { return ResourceManager.GetString("SavePredefinedThemeQuestion", Culture); } }

        /// <summary>A quick change theme is saved as a new theme. Do you want to save it?</summary>
        public static string SaveQuickChangeThemeQuestion { get { return ResourceManager.GetString("SaveQuickChangeThemeQuestion", Culture); } }

        /// <summary>Save</summary>
        public static string SaveThemeMenu { get { return ResourceManager.GetString("SaveThemeMenu", Culture); } }

        /// <summary>The application theme could not be saved.</summary>
        public static string SavingAPIConfigError { get { return ResourceManager.GetString("SavingAPIConfigError", Culture); } }

        /// <summary>The theme could not be saved.</summary>
        public static string SavingThemeError { get { return ResourceManager.GetString("SavingThemeError", Culture); } }

        /// <summary>Advanced</summary>
        public static string ShowAdvanced { get { return ResourceManager.GetString("ShowAdvanced", Culture); } }

        /// <summary>Basic</summary>
        public static string ShowBasic { get { return ResourceManager.GetString("ShowBasic", Culture); } }

        /// <summary>Slow</summary>
        public static string Slow { get { return ResourceManager.GetString("Slow", Culture); } }

        /// <summary>Stop</summary>
        public static string Stop { get { return ResourceManager.GetString("Stop", Culture); } }

        /// <summary>The theme was saved, but the lights controller is not running: the system is not affected.</summary>
        public static string SystemNotAffectedInfo { get { return ResourceManager.GetString("SystemNotAffectedInfo", Culture); } }

        /// <summary>Theme tempo</summary>
        public static string ThemeTempo { get { return ResourceManager.GetString("ThemeTempo", Culture); } }

        /// <summary>The theme could not be applied.</summary>
        public static string UnableApplyThemeError { get { return ResourceManager.GetString("UnableApplyThemeError", Culture); } }
    }
}
