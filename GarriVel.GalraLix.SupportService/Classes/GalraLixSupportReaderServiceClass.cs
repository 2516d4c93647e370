/*
 * Answers read-only queries about themes and modes. GetAllThemes adds user themes first, then
 * predefined ones, turning each repository entry into a ThemeClass marked by its source.
 * GetActiveTheme reads a theme path for the current user from the registry and keeps it only if
 * that file exists. The mode queries read shared application settings.
 */
using GarriVel.GalraLix.SupportService;
using GarriVel.GalraLix.Tools;
using GarriVel.GalraLix.Tools.Classes;
using GarriVel.GalraLix.Tools.Classes.Repositories;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GarriVel.GalraLix.SupportService.Classes
{
    public class GalraLixSupportReaderServiceClass : GalraLixSupportReaderService
    {
        public List<Theme> GetAllThemes()
        {
            var themeList = new List<Theme>();

            // Exceptions from the user repository propagate to the caller, unlike those from the
            // predefined repository below.
            addThemeRepositoryToList(new UserThemesRepositoryClass(), themeList, false);

            try
            {
                // If this throws, the caller still gets the user themes already added.
                addThemeRepositoryToList(new PredifinedThemesRepositoryClass(), themeList, true);
            }
            catch (Exception)
            {
                //Ignore
            }

            return themeList;
        }

        public string GetActiveTheme()
        {
            var activeTheme = "";

            try
            {
                // Opened read-only; null means the key is missing.
                var key = Registry.CurrentUser.OpenSubKey(@"Software\Cyberel\Cyberel GalraLix\ActiveTheme", false);
                if (key != null)
                {
                    // A missing value gives null, which File.Exists rejects below; a value that is
                    // not a string makes this cast throw, which the catch turns into "".
                    activeTheme = (string)key.GetValue("Theme");
                    key.Close();
                }
                Registry.CurrentUser.Close();

                // An empty string is the single result for "no usable active theme": no key, no
                // value, or a path to a file that is not there.
                if (key == null || !System.IO.File.Exists(activeTheme))
                {
                    activeTheme = "";
                }
            }
            catch
            {
                activeTheme = "";
            }

            return activeTheme;
        }

        public bool IsGoDark()
        {
            return ApplicationSettings.GoDarkModeActive;
        }

        public bool IsGalraLixAPIEnabled()
        {
            return ApplicationSettings.EnableAPIAccess;
        }

        private void addThemeRepositoryToList(ThemesRepository repo, List<Theme> list, bool isPredefined)
        {
            // Each entry's key becomes the theme name and its value the path.
            list.AddRange(repo.Themes.Select(theme => new ThemeClass(theme.Key, theme.Value, isPredefined)));
        }
    }
}
