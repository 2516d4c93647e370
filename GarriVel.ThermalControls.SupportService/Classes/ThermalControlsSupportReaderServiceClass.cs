/*
 * Reads profile data through the repository taken from ProfileRepositoryFactory.
 * GetAllThermalProfiles copies each repository profile's Id and Name into a new
 * ThermalProfileClass. GetActiveThermalProfile returns the id of the repository's CurrentProfile.
 * Dispose releases the repository.
 */
using System;
using System.Collections.Generic;
using GarriVel.ThermalControls.Domain.Profiles;
using GarriVel.ThermalControls.Domain.Profiles.Repositories.Settings;
using GarriVel.ThermalControls.Domain.Profiles.Classes.Factories;
using GarriVel.ThermalControls.Domain.Profiles.Classes.Enums;
using GarriVel.ThermalControls.Domain.Applications;

namespace GarriVel.ThermalControls.SupportService.Classes
{
    public class ThermalControlsSupportReaderServiceClass : ThermalControlsSupportReaderService
    {
        private ProfileRepository profileRepository;


        #region Constructors
        public ThermalControlsSupportReaderServiceClass()
        {
            profileRepository = ProfileRepositoryFactory.ProfileRepositoryforController;
        }
        #endregion

        #region IThermalControlsSupportReaderServiceClass Members
        public List<ThermalProfile> GetAllThermalProfiles()
        {
            var result = new List<ThermalProfile>();

            // Each item is a fresh copy, so edits callers make to the returned objects are not
            // written back to the repository.
            foreach (var item in profileRepository.Profiles)
            {
                result.Add(new ThermalProfileClass()
                    {
                        Id = item.Id,
                        Name = item.Name
                    });
            }

            return result;
        }
        
        public Guid GetActiveThermalProfile()
        {
            // Reads CurrentProfile rather than ActiveProfile; a null CurrentProfile throws
            // NullReferenceException here.
            return profileRepository.CurrentProfile.Id;
        }
        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            if (profileRepository != null) 
                profileRepository.Release();           
        }

        #endregion
    }
}
