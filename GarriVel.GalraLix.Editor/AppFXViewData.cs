/*
 * Display data for one application: its name in the config file, its shown name, its image and its
 * missing state.
 */
using System.Windows.Media.Imaging;

namespace GarriVel.GalraLix.Editor
{
    public interface AppFXViewData
    {
        string NameInConfigFile { get; }
        string AppName { get; }
        BitmapImage AppImage { get; }
        bool IsMissing { get; set;  }
        bool WasOriginallyMissing { get; }
    }
}
