namespace GarriVel.GalraLix.Controller.Classes {
    using System.Linq;
    using GarriVel.GalraLix.Tools;
    using Action = GarriVel.GalraLix.Tools.Action;

    /// <summary>The controller's themes: the active one, and the quick-change theme its colour menu makes.</summary>
    public class ControllerThemeManager : ThemeManager {
        public ControllerThemeManager(GalraLixDeviceRepository devices) : base(devices) {
        }

        /// <summary>
        /// Writes the user theme "Quick Change" with every colourable zone of the present devices in one colour
        /// ("#AARRGGBB"), makes it the active theme and tells the controller. False when no device is present or
        /// the theme cannot be written.
        /// </summary>
        public bool CreateUserQuickChangeActiveThemeWithColor(string color) {
            uint argb = Utils.ParseArgb(color);
            int tempo = new ModelSettings(devices.MainDevice == null ? null : devices.MainDevice.Model).DefaultTempo;
            CreateNewTheme(WorkingMode.Basic, tempo);
            if (!HasVisualizations()) {
                return false;
            }
            foreach (Zone zone in Data.Visualizations.SelectMany(visualization => visualization.Zones).Where(zone => zone.IsColorAllowed)) {
                zone.Actions.Add(new Action(0, ActionEnum.Color, argb, argb, tempo, DurationEnum.Normal));
            }
            if (!SaveTheme(QuickChangeThemeFullName, QUICK_CHANGE_THEME_NAME) || !SetThemeAsActive(Theme)) {
                return false;
            }
            LightSystemNamedEvents.SendActiveThemeNotification();
            return true;
        }
    }
}
