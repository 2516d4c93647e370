/*
 * Contract for read-only queries about themes, the active theme and mode settings.
 */
using System.Collections.Generic;

namespace GarriVel.GalraLix.SupportService
{
    public interface GalraLixSupportReaderService
    {
        List<Theme> GetAllThemes();
        string GetActiveTheme();
        bool IsGoDark();
        bool IsGalraLixAPIEnabled();
    }
}
