/*
 * Finds a theme's full path from a visual element and asks the user yes/no questions about saving,
 * adding or removing devices and loading quick-change themes.
 */
using GarriVel.Tools;
using System.Windows;

namespace GarriVel.GalraLix.Editor
{
    public interface ThemeOperations
    {
        string GetThemeFullPath(DependencyObject startObject);
        MsgBoxResult ShouldSaveChangesOnClosing(bool force);
        MsgBoxResult ShouldRemoveDeviceFromTheme();
        MsgBoxResult ShouldAddDeviceToTheme();
        MsgBoxResult ShouldLoadQuickChangeActiveTheme();
        MsgBoxResult ShouldSaveChangesInAPIConfig(bool force);

        bool ShouldShowMessage();
    }
}
