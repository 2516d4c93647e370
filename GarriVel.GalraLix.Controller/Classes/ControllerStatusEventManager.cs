namespace GarriVel.GalraLix.Controller.Classes {
    using GarriVel.GalraLix.Tools;

    /// <summary>Tells the editor (EditorEventManager) that the controller has loaded and that it set a quick-change theme.</summary>
    public class ControllerStatusEventManager {
        private readonly NamedEvent loaded = new NamedEvent(ControllerStatusNamedEvents.CONTROLLER_LOADED, false, false);
        private readonly NamedEvent quickChangeActiveThemeSet = new NamedEvent(ControllerStatusNamedEvents.QUICK_CHANGE_ACTIVE_THEME_SET, false, false);

        public void Loaded() {
            loaded.Set();
        }

        public void QuickChangeActiveThemeSet() {
            quickChangeActiveThemeSet.Set();
        }
    }
}
