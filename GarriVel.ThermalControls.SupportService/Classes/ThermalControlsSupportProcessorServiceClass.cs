/*
 * Switches the controller's thermal profile by id and pushes the change through the profile
 * repository taken from ProfileRepositoryFactory. SetThermalProfile finds the profile.
 * makeProfileAsActive then makes it current, promotes it to active when needed, saves it and calls
 * VentingExecute. refresh then reloads the profiles and calls ThermalExecute and
 * ApplicationEventsToFlareUpExecute. Dispose releases the repository.
 */
using System;
using System.Linq;
using GarriVel.ThermalControls.Domain.Profiles;
using GarriVel.ThermalControls.Domain.Profiles.Repositories.Settings;
using GarriVel.ThermalControls.Domain.Profiles.Classes.Factories;
using GarriVel.ThermalControls.Domain.Profiles.Classes.Enums;
using GarriVel.ThermalControls.Domain.Applications;

namespace GarriVel.ThermalControls.SupportService.Classes
{
    public class ThermalControlsSupportProcessorServiceClass : ThermalControlsSupportProcessorService
    {
        private ProfileRepository profileRepository;

        #region Constructors
        public ThermalControlsSupportProcessorServiceClass()
        {
            this.profileRepository = ProfileRepositoryFactory.ProfileRepositoryforController;
        }
        #endregion

        #region IThermalControlsSupportProcessorService Members
        public void SetThermalProfile(Guid id)
        {
            var item = this.profileRepository.Profiles
                .Where(p => p.Id == id)
                .FirstOrDefault();

            // An unknown id matches nothing, so the call returns silently with no save, venting or
            // refresh.
            if (item != null)
            {
                makeProfileAsActive(item);
                refresh();
            }
        }
        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            if (profileRepository != null)
                profileRepository.Release();
        }

        #endregion

        #region Class Members
        public void makeProfileAsActive(Profile profile) 
        {
             // Checked before CurrentProfile is reassigned, so MakeCurrentAsActive runs only when
             // the profile was not already active; saving and venting run either way.
             bool wasActive = profile == this.profileRepository.ActiveProfile;
             this.profileRepository.CurrentProfile = profile;
             if (!wasActive)
                 this.profileRepository.MakeCurrentAsActive();
             this.profileRepository.SaveProfile();
             this.profileRepository.VentingExecute();
        }

        public void refresh()
        {
            this.profileRepository.RefreshProfiles();
            this.profileRepository.ThermalExecute();
            this.profileRepository.ApplicationEventsToFlareUpExecute();
        }
        #endregion

    }
}
