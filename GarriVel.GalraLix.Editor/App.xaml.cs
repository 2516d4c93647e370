using System.Windows;
using GarriVel.GalraLix.Editor.Xaml;

namespace GarriVel.GalraLix.Editor
{
    /// <summary>
    /// Editor start: the first command-line argument names the theme to open (read by the
    /// presenter's SetInitialTheme), then the main window is shown.
    /// </summary>
    public partial class App : Application
    {
        private void applicationStartup(object sender, StartupEventArgs e)
        {
            Properties["ThemeNameFromCommandLine"] = e.Args.Length > 0 ? e.Args[0] : "";

            MainWindow = new EditorMainWindow();
            MainWindow.Show();
        }
    }
}
