/*
 * Carries out support-service commands by handing them to shared tools. Setting a theme opens a
 * device repository, checks and activates the theme, then sends a notification. The API and
 * light/dark commands only change one shared setting or raise one named event.
 */
using GarriVel.GalraLix.SupportService;
using GarriVel.GalraLix.Tools;
using GarriVel.GalraLix.Tools.Classes;

namespace GarriVel.GalraLix.SupportService.Classes
{
    public class GalraLixSupportProcessorServiceClass : GalraLixSupportProcessorService
    {
        public void SetActiveTheme(string fullName)
        {
            // The repository is disposed when this block ends, so the ThemeManager built on it
            // must not be kept beyond this method.
            using (var deviceRepository = ObjectFactory.NewGalraLixDeviceRepository())
            {
                var themeManager = new ThemeManager(deviceRepository);

                // The notification is sent only when validation returns Ok and activation
                // succeeds; any other outcome returns silently with nothing reported to the
                // caller.
                if (themeManager.IsValidTheme(fullName) == LoadingThemeResult.Ok)
                {
                    if (themeManager.SetThemeAsActive(fullName))
                    {
                        LightSystemNamedEvents.SendActiveThemeNotification();
                    }
                }
            }
        }

        public void EnableGalraLixAPI()
        {
            ApplicationSettings.EnableAPIAccess = true;
        }

        public void DisableGalraLixAPI()
        {
            ApplicationSettings.EnableAPIAccess = false;
        }

        public void GoLight()
        {
            LightSystemNamedEvents.GoLigth();
        }

        public void GoDark()
        {
            LightSystemNamedEvents.GoDark();
        }
    }
}
