namespace GarriVel.GalraLix.Tools
{
    /// <summary>The signals other programs send to the lights controller.</summary>
    public static class LightSystemNamedEvents
    {
        public const string CONFIGURATION_UPDATED = "CONFIGURATION_UPDATED";
        public const string GO_DARK = "GO_DARK";
        public const string GO_LIGTH = "GO_LIGTH";

        /// <summary>Tells the controller to load the active theme again.</summary>
        public static void SendActiveThemeNotification()
        {
            new NamedEvent(CONFIGURATION_UPDATED, true, false).Set();
        }

        public static void GoDark()
        {
            new NamedEvent(GO_DARK, true, false).Set();
        }

        public static void GoLigth()
        {
            new NamedEvent(GO_LIGTH, true, false).Set();
        }
    }

    /// <summary>The editor tells the controller whether its quick-change colour menu may be used.</summary>
    public class QuickChangeNamedEvents
    {
        public const string QUICK_CHANGE_ENABLED = "QUICK_CHANGE_ENABLED";
        public const string QUICK_CHANGE_DISABLED = "QUICK_CHANGE_DISABLED";

        public void Enable()
        {
            new NamedEvent(QUICK_CHANGE_ENABLED, true, false).Set();
        }

        public void Disable()
        {
            new NamedEvent(QUICK_CHANGE_DISABLED, true, false).Set();
        }
    }
}
