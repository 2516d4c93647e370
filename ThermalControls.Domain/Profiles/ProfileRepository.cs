using System.Collections.ObjectModel;

namespace GarriVel.ThermalControls.Domain.Profiles
{
    /// <summary>
    /// The stored profiles. ActiveProfile is the one the board runs, always one of Profiles; CurrentProfile
    /// is the one being worked on, the active one after each load.
    /// </summary>
    public interface ProfileRepository
    {
        ObservableCollection<Profile> Profiles { get; }
        Profile ActiveProfile { get; }
        Profile CurrentProfile { get; set; }

        /// <summary>
        /// True when the active profile sets a fan's duty by hand, which the board forgets on sleep.
        /// </summary>
        bool IsManualFanSetting { get; }

        void Init();

        /// <summary>
        /// Loads the profiles from disk; when there is no default profile one is created and saved, and it
        /// is made active when no stored profile is.
        /// </summary>
        void ReadProfilesFromDisk();
        void RefreshProfiles();

        /// <summary>
        /// Adds a profile for every fan and sensor of the board and makes it current; it is the default
        /// profile when there is none.
        /// </summary>
        Profile NewProfile(string name);
        void MakeCurrentAsActive();
        void MakeDefaultAsActive();

        /// <summary>
        /// Writes every profile and which one is active.
        /// </summary>
        void SaveProfile();
        void VentingExecute();
        void ThermalExecute();
        void ApplicationEventsToFlareUpExecute();
        void Release();
    }
}
