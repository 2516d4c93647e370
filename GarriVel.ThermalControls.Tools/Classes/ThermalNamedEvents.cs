namespace GarriVel.ThermalControls.Tools.Classes
{
    /// <summary>
    /// What the controller tells the other thermal programs: CONTROLLER_LOADED stays set once the
    /// controller is up; ACTIVE_PROFILE_CHANGED is signalled once per change, to a program that opened it.
    /// </summary>
    public class ThermalNamedEvents
    {
        public const string CONTROLLER_LOADED = "THERMAL_CONTROLLER_LOADED";
        public const string ACTIVE_PROFILE_CHANGED = "THERMAL_ACTIVE_PROFILE_CHANGED";

        private NamedEvent loaded;

        public void Loaded()
        {
            if (loaded == null)
            {
                loaded = new NamedEvent(CONTROLLER_LOADED, true, true);
            }

            loaded.Set();
        }

        public void ActiveProfileChanged()
        {
            var changed = new NamedEvent(ACTIVE_PROFILE_CHANGED, false, false);
            changed.Set();
            changed.CloseHandle();
        }
    }
}
