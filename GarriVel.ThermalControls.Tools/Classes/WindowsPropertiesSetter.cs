using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace GarriVel.ThermalControls.Tools.Classes
{
    /// <summary>
    /// Window styles WPF does not offer.
    /// </summary>
    public class WindowsPropertiesSetter
    {
        private const int GWL_EXSTYLE = -20;
        private const int WS_EX_TOOLWINDOW = 0x80;

        /// <summary>
        /// Makes the window a tool window, so Alt+Tab and the task manager's application list leave it out.
        /// </summary>
        public void SetInvisibleToTaskManager(Window window)
        {
            IntPtr hwnd = new WindowInteropHelper(window).Handle;
            SetWindowLong(hwnd, GWL_EXSTYLE, GetWindowLong(hwnd, GWL_EXSTYLE) | WS_EX_TOOLWINDOW);
        }

        [DllImport("user32.dll")]
        private static extern int GetWindowLong(IntPtr hwnd, int index);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hwnd, int index, int newStyle);
    }
}
