/*
 * Minimal id and name view of a profile exposed by the support services.
 */
using System;

namespace GarriVel.ThermalControls.SupportService
{
    public interface ThermalProfile
    {
        Guid Id { get; set; }
        String Name { get; set; }
    }
}
