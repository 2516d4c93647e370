namespace GarriVel.GalraLix.Controller {
    using System.Diagnostics;
    using System.IO;
    using System.Windows.Forms;
    using GarriVel.GalraLix.Controller.Classes;
    using GarriVel.GalraLix.Tools;

    /// <summary>
    /// The controller's own factory (in the controller's namespace, so that its callers do not see the
    /// ObjectFactory classes of the namespaces they import).
    /// </summary>
    public static class ObjectFactory {
        public const string EDITOR_FILE_NAME = "TorteRia.exe";

        /// <summary>The theme editor, installed beside the controller.</summary>
        public static string EditorFullName {
            get { return Path.Combine(ApplicationSettings.StartupPath, EDITOR_FILE_NAME); }
        }

        public static TrayIconOperations NewTrayIconOperations(NotifyIcon icon) {
            return new TrayIconOperations(icon);
        }

        public static GalraLixDeviceRepository NewGalraLixDeviceRepository() {
            return GarriVel.GalraLix.Tools.Classes.ObjectFactory.NewGalraLixDeviceRepository();
        }

        /// <summary>The editor's process, not started yet.</summary>
        public static Process NewGalraLixProcess() {
            return new Process {
                StartInfo = new ProcessStartInfo(EditorFullName) { UseShellExecute = false, WorkingDirectory = ApplicationSettings.StartupPath }
            };
        }
    }
}
