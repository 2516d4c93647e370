namespace LightFXConfigurator.Classes.Registration
{
    using System;
    using System.IO;

    /// <summary>
    /// Where AppFX applications are registered: the folder named by GARRIVEL_APPFX_DIR, else AppFX
    /// beside the program, holding the list file AppFXList.xml. The user's own configurations are
    /// .afx files in the folder named by GARRIVEL_APPFX_USER_DIR, else in the user's application
    /// data under GarriVel/AppFX.
    /// </summary>
    public class AppFXsRegistrationFolderLocation
    {
        public static string RegistrationFolder
        {
            get { return fromEnvironment("GARRIVEL_APPFX_DIR", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AppFX")); }
        }

        public static string UserConfigurationFolder
        {
            get
            {
                return fromEnvironment("GARRIVEL_APPFX_USER_DIR",
                    Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "GarriVel", "AppFX"));
            }
        }

        public static string AppFXListFile
        {
            get { return Path.Combine(RegistrationFolder, "AppFXList.xml"); }
        }

        private static string fromEnvironment(string variable, string otherwise)
        {
            string folder = Environment.GetEnvironmentVariable(variable);
            return string.IsNullOrEmpty(folder) ? otherwise : folder;
        }
    }
}
