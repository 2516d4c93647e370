/*
 * Manages thermal profiles through two collaborators that callers must assign first.
 * ProfileRepository holds, persists and runs the profiles, and ProfileProcessor judges whether a
 * profile is valid. Init loads profiles from disk, drops or replaces those that fail verification,
 * and saves once if anything changed. It then runs venting, runs thermal only for a manual fan
 * setting, and runs application events. The other methods read the active profile or forward to
 * the repository.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using GarriVel.MasterIOBoard.Communication;
using GarriVel.ThermalControls.Domain.Profiles;
using GarriVel.ThermalControls.ModelResources;

namespace GarriVel.ThermalControls.Controller.Classes
{
    public class ProfileManagerClass : ProfileManager
    {              
        public ProfileRepository ProfileRepository;
        public ProfileProcessor ProfileProcessor;

        public Profile ActiveProfile { get { return ProfileRepository.ActiveProfile; } }

        /// <summary>
        /// True only when the repository reports a manual fan setting, and Init uses it to decide
        /// whether to run thermal execution.
        /// </summary>
        public bool NeedToRefreshThermal
        {
            get
            {
                return ProfileRepository.IsManualFanSetting;
            }
        }

        #region ProfileManager
        public void Init()
        {
            ProfileRepository.Init();
            ProfileRepository.ReadProfilesFromDisk();

            // Verification runs after the profiles are read and before anything is executed, so
            // only the profiles that survive are applied.
            checkAllProfiles();
            
            ProfileRepository.VentingExecute();
            if (NeedToRefreshThermal)
            {
                ProfileRepository.ThermalExecute();
            }
            ProfileRepository.ApplicationEventsToFlareUpExecute();

        }

        private void checkAllProfiles()
        {
            bool flagChanges = false;
            
            int totalProfiles = ProfileRepository.Profiles.Count;
            int i = 0;
            // The index advances only for a kept profile, because after a removal the next profile
            // shifts into slot i. With profiles A, B, C where B fails, B is removed at i = 1, the
            // count drops to 2, and C is checked at i = 1.
            while (i < totalProfiles)
            {
                Profile profile = ProfileRepository.Profiles[i];
                if (!ProfileProcessor.Verified(profile))
                {
                    // Taken before removal, while the failing profile can still be compared with
                    // the active one.
                    bool setDefaultProfileAsActive = (profile == ProfileRepository.ActiveProfile);

                    if (profile.IsDefault)
                    {
                        RemoveProfile(profile);
                        totalProfiles--;
                        // totalProfiles is not raised for the profile this creates, so the loop
                        // does not verify it.
                        CreateDefaultProfile();

                        //need to add a new default profile
                        if (setDefaultProfileAsActive)
                        {
                            ProfileRepository.MakeCurrentAsActive();
                        }

                        flagChanges = true;
                    }
                    else
                    {
                        RemoveProfile(profile);
                        totalProfiles--;

                        if (setDefaultProfileAsActive)
                        {
                            // When the removed non-default profile was the active one, the default
                            // profile becomes active instead.
                            ProfileRepository.MakeDefaultAsActive();
                        }

                        flagChanges = true;
                    }
                }//profile is not verified
                else
                {
                    //move to next profile
                    i++;
                }
            }

            //save the profiles
            if (flagChanges)
            {
                // A single save covers all removals and replacements, and nothing is written when
                // no profile failed.
                ProfileRepository.SaveProfile();
            }
        }//check all profiles

        #region CheckAllProfies Methods
        private void CreateDefaultProfile()
        {
            ProfileRepository.NewProfile("Default");
        }

        private void RemoveProfile(Profile profile)
        {
            ProfileRepository.Profiles.Remove(profile);                        
        }

        #endregion
   
        public void Refresh()
        {
            ProfileRepository.RefreshProfiles();
            // Unlike Init, this runs thermal execution regardless of NeedToRefreshThermal.
            ProfileRepository.ThermalExecute();
            ProfileRepository.ApplicationEventsToFlareUpExecute();
        }

        public void RefreshProfiles()
        {
            ProfileRepository.RefreshProfiles();
        }

        public void Release()
        {
            ProfileRepository.Release();
        }        

        public void ThermalExecute()
        {
            ProfileRepository.ThermalExecute();            
        }

        #endregion       

        public List<FanID> GetFansWritable()
        {
            List<FanID> writableFans = new List<FanID>();

            // Keeps only the FanID of each writable fan of the active profile, so a profile with
            // no writable fans gives an empty list.
            foreach (FanData fan in ActiveProfile.GetFansWritable())
            {
                writableFans.Add(fan.FanID);
            }
            return writableFans;
        }

        public FanData GetFan(string id)
        {
            return ActiveProfile.GetFan(id);
        }

        public ObservableCollection<Profile> GetProfiles()
        {
            return ProfileRepository.Profiles;
        }

        public void MakeProfileAsActive(Profile profile)
        {
            // Compared before CurrentProfile is reassigned. Reactivation is skipped when the
            // chosen profile is already active, but saving and venting still run.
            bool ProfileActiveIsTheSame = (profile == ProfileRepository.ActiveProfile);
            ProfileRepository.CurrentProfile = profile;            
            if (!ProfileActiveIsTheSame)
                ProfileRepository.MakeCurrentAsActive();
            ProfileRepository.SaveProfile();      
            ProfileRepository.VentingExecute();
        }//MakeProfileAsActive
    }

}
