using System.Windows;
using System.Windows.Controls;
using TrayIcon = GarriVel.CommandCenter.Tools.Classes.TaskbarIcon.TaskbarIcon;

namespace GarriVel.CommandCenter.Tools.Classes
{
    /// <summary>
    /// Every operation on one tray icon, set through Icon.
    /// </summary>
    public class FullTaskbarIconOperations : TaskbarIconOperations
    {
        public TrayIcon Icon { get; set; }

        public void ShowBalloon(string title, string message, TrayIcon.BalloonIcon icon)
        {
            Icon.ShowBalloonTip(title, message, icon);
        }

        public void ChangeTrayPopup(UIElement popup)
        {
            Icon.TrayPopup = popup;
        }

        public void ChangeContextMenu(ContextMenu contextMenu)
        {
            Icon.ContextMenu = contextMenu;
        }
    }
}
