/*
 * Contract for listing thermal profiles as id and name pairs, reading the current profile's id,
 * and releasing resources.
 */
using System;
using System.Collections.Generic;
using GarriVel.ThermalControls.Domain.Profiles.Classes.Adapters;

namespace GarriVel.ThermalControls.SupportService
{
    public interface ThermalControlsSupportReaderService
    {
        List<ThermalProfile> GetAllThermalProfiles();

        Guid GetActiveThermalProfile();

        void Dispose();
    }
}
