namespace GarriVel.GalraLix.Tools
{
    /// <summary>
    /// Names of the signals the lights controller raises about itself and the editor waits for
    /// (the controller's status event manager sets them, the editor's event manager waits on them).
    /// </summary>
    public static class ControllerStatusNamedEvents
    {
        /// <summary>The controller has started and loaded its quick-change menu.</summary>
        public const string CONTROLLER_LOADED = "GALRALIX_CONTROLLER_LOADED";

        /// <summary>The controller made a quick-change theme the active theme.</summary>
        public const string QUICK_CHANGE_ACTIVE_THEME_SET = "GALRALIX_QUICK_CHANGE_ACTIVE_THEME_SET";
    }
}
