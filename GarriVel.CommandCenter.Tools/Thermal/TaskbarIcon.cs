using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using Forms = System.Windows.Forms;

namespace GarriVel.CommandCenter.Tools.Classes.TaskbarIcon
{
    /// <summary>
    /// A notification-area icon for WPF programs: shows Icon once set, ToolTipText or TrayToolTip while
    /// the mouse rests on it, TrayPopup on a left click, ContextMenu on a right click, and balloons.
    /// </summary>
    public class TaskbarIcon : FrameworkElement, IDisposable
    {
        private const int TOOLTIP_TIME = 4000;
        private readonly Forms.NotifyIcon notifyIcon = new Forms.NotifyIcon();
        private readonly Popup toolTipPopup = new Popup { Placement = PlacementMode.Mouse, StaysOpen = true };
        private readonly Popup trayPopup = new Popup { Placement = PlacementMode.Mouse, StaysOpen = false };
        private readonly DispatcherTimer toolTipTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(TOOLTIP_TIME) };

        /// <summary>
        /// Same values as the notification area's balloon icons.
        /// </summary>
        public enum BalloonIcon
        {
            None,
            Info,
            Warning,
            Error
        }

        public TaskbarIcon()
        {
            notifyIcon.MouseMove += (sender, e) => showToolTip();
            notifyIcon.MouseUp += notifyIcon_MouseUp;
            notifyIcon.DoubleClick += (sender, e) =>
            {
                if (TrayMouseDoubleClick != null)
                {
                    TrayMouseDoubleClick(this, new RoutedEventArgs());
                }
            };
            toolTipTimer.Tick += (sender, e) =>
            {
                toolTipTimer.Stop();
                toolTipPopup.IsOpen = false;
            };
        }

        public event RoutedEventHandler TrayMouseDoubleClick;

        public System.Drawing.Icon Icon
        {
            get { return notifyIcon.Icon; }
            set
            {
                notifyIcon.Icon = value;
                notifyIcon.Visible = value != null;
            }
        }

        /// <summary>
        /// The plain tooltip, used while there is no TrayToolTip (the notification area takes 63 characters).
        /// </summary>
        public string ToolTipText
        {
            get { return notifyIcon.Text; }
            set { notifyIcon.Text = value != null && value.Length > 63 ? value.Substring(0, 63) : value; }
        }

        public UIElement TrayToolTip
        {
            get { return toolTipPopup.Child; }
            set { toolTipPopup.Child = value; }
        }

        public UIElement TrayPopup
        {
            get { return trayPopup.Child; }
            set { trayPopup.Child = value; }
        }

        public void ShowBalloonTip(string title, string message, BalloonIcon icon)
        {
            notifyIcon.ShowBalloonTip(TOOLTIP_TIME, title, message, (Forms.ToolTipIcon)icon);
        }

        public void Dispose()
        {
            toolTipTimer.Stop();
            toolTipPopup.IsOpen = false;
            trayPopup.IsOpen = false;
            notifyIcon.Visible = false;
            notifyIcon.Dispose();
        }

        private void showToolTip()
        {
            if (toolTipPopup.Child == null || toolTipPopup.IsOpen || trayPopup.IsOpen)
            {
                return;
            }

            toolTipPopup.IsOpen = true;
            toolTipTimer.Start();
        }

        private void notifyIcon_MouseUp(object sender, Forms.MouseEventArgs e)
        {
            toolTipPopup.IsOpen = false;
            if (e.Button == Forms.MouseButtons.Left && trayPopup.Child != null)
            {
                trayPopup.IsOpen = true;
            }
            else if (e.Button == Forms.MouseButtons.Right && ContextMenu != null)
            {
                ContextMenu.Placement = PlacementMode.MousePoint;
                ContextMenu.IsOpen = true;
            }
        }
    }
}
