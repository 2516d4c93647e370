using System.Windows;
using System.Windows.Controls;
using GarriVel.CommandCenter.Tools.Classes.TaskbarIcon;

namespace GarriVel.CommandCenter.Tools
{
    /// <summary>
    /// What a program changes on its tray icon.
    /// </summary>
    public interface TaskbarIconOperations
    {
        void ShowBalloon(string title, string message, TaskbarIcon.BalloonIcon icon);
        void ChangeTrayPopup(UIElement popup);
        void ChangeContextMenu(ContextMenu contextMenu);
    }
}
