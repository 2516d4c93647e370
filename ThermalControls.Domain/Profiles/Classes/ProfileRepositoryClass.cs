using System.Collections.ObjectModel;
using System.Linq;
using GarriVel.MasterIOBoard.Communication.Cooling;
using GarriVel.MasterIOBoard.Communication.Core;
using GarriVel.ThermalControls.Domain.Profiles.Classes.Adapters;
using GarriVel.ThermalControls.Domain.Profiles.Classes.Enums;
using GarriVel.ThermalControls.Domain.Profiles.Repositories.Settings;
using GarriVel.ThermalControls.ModelResources;

namespace GarriVel.ThermalControls.Domain.Profiles.Classes
{
    public class ProfileRepositoryClass : ProfileRepository
    {
        private readonly object sync = new object();
        private ITemperatureCommunication communication;
        private ProfileBoardAdapter board;
        private int users;

        public ProfileRepositoryClass()
        {
            Profiles = new ObservableCollection<Profile>();
        }

        public ObservableCollection<Profile> Profiles { get; private set; }
        public Profile ActiveProfile { get; private set; }
        public Profile CurrentProfile { get; set; }

        public bool IsManualFanSetting
        {
            get { return ActiveProfile != null && ActiveProfile.GetFansWritable().Any(f => f.FanSpeedSettings.FanSpeedMode == FanSpeedMode.Manual); }
        }

        /// <summary>
        /// Connects to the board.
        /// </summary>
        public void Init()
        {
            communication = new TemperatureCommunicationClass();
            board = new ProfileBoardAdapter(communication);
        }

        public void ReadProfilesFromDisk()
        {
            ProfilesDocument document = ProfilesStorage.Read();
            Profiles = new ObservableCollection<Profile>(document.Profiles);
            ActiveProfile = Profiles.FirstOrDefault(p => p.Id == document.Active);
            if (!Profiles.Any(p => p.IsDefault))
            {
                NewProfile("Default");
                if (ActiveProfile == null)
                    MakeCurrentAsActive();
                SaveProfile();
            }
            if (ActiveProfile == null)
                ActiveProfile = Profiles.First(p => p.IsDefault);
            CurrentProfile = ActiveProfile;
        }

        public void RefreshProfiles()
        {
            ReadProfilesFromDisk();
        }

        public Profile NewProfile(string name)
        {
            var profile = new Profile { Id = System.Guid.NewGuid(), Name = name, IsDefault = !Profiles.Any(p => p.IsDefault) };
            profile.Sensors.AddRange(communication.InstalledSensors);
            foreach (var fan in communication.InstalledFans)
            {
                profile.Fans.Add(new FanData { FanID = fan, IsWritable = communication.WritableFans.Contains(fan), FanSpeedSettings = { Percentage = 50 } });
            }
            Profiles.Add(profile);
            CurrentProfile = profile;
            return profile;
        }

        public void MakeCurrentAsActive()
        {
            ActiveProfile = CurrentProfile;
        }

        public void MakeDefaultAsActive()
        {
            ActiveProfile = CurrentProfile = Profiles.FirstOrDefault(p => p.IsDefault);
        }

        public void SaveProfile()
        {
            ProfilesStorage.Write(new ProfilesDocument { Active = ActiveProfile.Id, Profiles = Profiles.ToList() });
        }

        public void VentingExecute()
        {
            board.Vents(ActiveProfile);
        }

        public void ThermalExecute()
        {
            board.Thermal(ActiveProfile);
        }

        public void ApplicationEventsToFlareUpExecute()
        {
            board.FlareUp(ActiveProfile);
        }

        /// <summary>
        /// One user of a shared repository is done; the board connection closes with the last one.
        /// </summary>
        public void Release()
        {
            lock (sync)
            {
                if (users > 0)
                    users--;
                if (users == 0)
                    communication = null;
            }
        }

        /// <summary>
        /// Counts one more user; false once the last user has released it.
        /// </summary>
        internal bool Take()
        {
            lock (sync)
            {
                if (communication == null)
                    return false;
                users++;
                return true;
            }
        }
    }
}
