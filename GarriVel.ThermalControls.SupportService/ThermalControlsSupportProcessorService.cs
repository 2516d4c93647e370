/*
 * Contract for changing the thermal profile by id and releasing the service's repository.
 */
using System;
using GarriVel.ThermalControls.Domain.Profiles.Classes.Adapters;

namespace GarriVel.ThermalControls.SupportService
{
    public interface ThermalControlsSupportProcessorService
    {
        void SetThermalProfile(Guid id);

        void Dispose();
    }
}
