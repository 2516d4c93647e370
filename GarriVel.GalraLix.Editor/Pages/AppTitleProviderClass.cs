using GarriVel.GalraLix.Tools;

namespace GarriVel.GalraLix.Editor.Pages
{
    /// <summary>
    /// The main window's title: the product name.
    /// </summary>
    public class AppTitleProviderClass : AppTitleProvider
    {
        public string Title
        {
            get { return ApplicationSettings.ProductName.ToUpper(); }
        }
    }
}
