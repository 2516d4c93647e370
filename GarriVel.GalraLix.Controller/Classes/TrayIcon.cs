namespace GarriVel.GalraLix.Controller.Classes {
    using System;
    using System.IO;
    using System.Windows.Forms;
    using GarriVel.GalraLix.Tools;
    using DrawingIcon = System.Drawing.Icon;

    /// <summary>
    /// The controller's one icon in the notification area. Release removes it; the next use makes a new one.
    /// </summary>
    public static class GalraLixTrayIcon {
        private const int MAX_TOOLTIP_LENGTH = 63;
        private static NotifyIcon icon;

        public static NotifyIcon Icon {
            get { return icon ?? (icon = new NotifyIcon()); }
        }

        public static event EventHandler DoubleClick {
            add { Icon.DoubleClick += value; }
            remove { Icon.DoubleClick -= value; }
        }

        public static void ChangeIcon(DrawingIcon image) {
            Icon.Icon = image;
        }

        public static void ChangeToolTip(string text) {
            Icon.Text = text.Length > MAX_TOOLTIP_LENGTH ? text.Substring(0, MAX_TOOLTIP_LENGTH) : text;
        }

        public static void Show() {
            Icon.Visible = true;
        }

        public static void Release() {
            if (icon != null) {
                icon.Visible = false;
                icon.Dispose();
                icon = null;
            }
        }
    }

    /// <summary>Balloons and context menu of a tray icon.</summary>
    public class TrayIconOperations {
        private const int BALLOON_TIME = 5000;
        private readonly NotifyIcon icon;

        public TrayIconOperations(NotifyIcon icon) {
            this.icon = icon;
        }

        public void ShowBalloon(string message, ToolTipIcon toolTipIcon) {
            icon.ShowBalloonTip(BALLOON_TIME, ApplicationSettings.ProductName, message, toolTipIcon);
        }

        public void ChangeContextMenu(ContextMenu contextMenu) {
            icon.ContextMenu = contextMenu;
        }
    }

    /// <summary>The tray images (blank placeholders): lights on, lights off.</summary>
    public static class ImagesLoader {
        private static DrawingIcon onIcon;
        private static DrawingIcon offIcon;

        public static DrawingIcon AlienONIcon {
            get { return onIcon ?? (onIcon = load("AlienON")); }
        }

        public static DrawingIcon AlienOFFIcon {
            get { return offIcon ?? (offIcon = load("AlienOFF")); }
        }

        private static DrawingIcon load(string name) {
            using (Stream stream = typeof(ImagesLoader).Assembly.GetManifestResourceStream("GarriVel.GalraLix.Controller.Images." + name + ".ico")) {
                return new DrawingIcon(stream);
            }
        }
    }

    /// <summary>
    /// Full mode: the whole product (the editor beside the controller) is installed, so the tray names its
    /// modes and tells what a change did.
    /// </summary>
    public static class UIModeServiceProvider {
        public static bool IsFullMode {
            get { return File.Exists(ObjectFactory.EditorFullName); }
        }
    }
}
