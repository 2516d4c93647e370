/*
 * Contract for commands that change the theme, API access and light/dark mode.
 */
namespace GarriVel.GalraLix.SupportService
{
    public interface GalraLixSupportProcessorService
    {
        void SetActiveTheme(string fullName);
        void EnableGalraLixAPI();
        void DisableGalraLixAPI();
        void GoLight();
        void GoDark();
    }
}
