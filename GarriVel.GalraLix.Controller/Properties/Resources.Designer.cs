namespace GarriVel.GalraLix.Controller.Properties
{
    using System.Globalization;
    using System.Resources;

    /// <summary>The controller's texts (Resources.resx).</summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("GarriVel.GalraLix.Controller.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        /// <summary>Looks up a localized string similar to Cyberel GalraLix Controller.</summary>
        internal static string ControllerName
        {
            get { return ResourceManager.GetString("ControllerName", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Cyberel GalraLix Editor.</summary>
        internal static string EditorName
        {
            get { return ResourceManager.GetString("EditorName", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Enable GalraLix events.</summary>
        internal static string EnableGalraLix
        {
            get { return ResourceManager.GetString("EnableGalraLix", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Enable GalraLix events.</summary>
        internal static string EnableGalraLixEvents
        {
            get { return ResourceManager.GetString("EnableGalraLixEvents", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Disable GalraLix events.</summary>
        internal static string DisableGalraLixEvents
        {
            get { return ResourceManager.GetString("DisableGalraLixEvents", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Quick change.</summary>
        internal static string QuickChange
        {
            get { return ResourceManager.GetString("QuickChange", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Go Dark.</summary>
        internal static string GoDark
        {
            get { return ResourceManager.GetString("GoDark", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Go Light.</summary>
        internal static string GoLight
        {
            get { return ResourceManager.GetString("GoLight", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Exit.</summary>
        internal static string Exit
        {
            get { return ResourceManager.GetString("Exit", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Enable API access.</summary>
        internal static string EnableAPIAccess
        {
            get { return ResourceManager.GetString("EnableAPIAccess", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Keep status zones on in Go Dark.</summary>
        internal static string KeepStatusZones
        {
            get { return ResourceManager.GetString("KeepStatusZones", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Dim lights on battery.</summary>
        internal static string Dimligthsonbattery
        {
            get { return ResourceManager.GetString("Dimligthsonbattery", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Keep lights dim always.</summary>
        internal static string KeepDimligthsalways
        {
            get { return ResourceManager.GetString("KeepDimligthsalways", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Go Dark mode.</summary>
        internal static string GoDarkModeInfo
        {
            get { return ResourceManager.GetString("GoDarkModeInfo", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Disabled.</summary>
        internal static string DisabledMode
        {
            get { return ResourceManager.GetString("DisabledMode", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to The lights are dark. Choose Go Light to turn them on again..</summary>
        internal static string DarkenedInfo
        {
            get { return ResourceManager.GetString("DarkenedInfo", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to GalraLix events are enabled: the lights follow the active theme..</summary>
        internal static string StartingUpInfo
        {
            get { return ResourceManager.GetString("StartingUpInfo", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to GalraLix events are disabled..</summary>
        internal static string DisableNowInfo
        {
            get { return ResourceManager.GetString("DisableNowInfo", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to GalraLix events are disabled: the lights show the default colours..</summary>
        internal static string DisabledInfo
        {
            get { return ResourceManager.GetString("DisabledInfo", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to The lights controller cannot communicate with the lights device..</summary>
        internal static string ControllerCommunicationError
        {
            get { return ResourceManager.GetString("ControllerCommunicationError", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to The GalraLix controller is shutting down..</summary>
        internal static string Shutdown
        {
            get { return ResourceManager.GetString("Shutdown", resourceCulture); }
        }
    }
}
