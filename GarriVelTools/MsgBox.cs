using System.Windows;

namespace GarriVel.Tools
{
    /// <summary>
    /// Modal message box over the active window: title first, then the message.
    /// </summary>
    public static class MsgBox
    {
        public static MsgBoxResult Show(string title, string message)
        {
            return Show(title, message, MsgBoxIcon.None, MsgBoxButtons.Ok);
        }

        public static MsgBoxResult Show(string title, string message, MsgBoxIcon icon, MsgBoxButtons buttons)
        {
            MessageBoxResult result = MessageBox.Show(message, title, (MessageBoxButton)buttons, (MessageBoxImage)icon);
            return MsgBoxAnswer.FromCode((int)result);
        }
    }
}
