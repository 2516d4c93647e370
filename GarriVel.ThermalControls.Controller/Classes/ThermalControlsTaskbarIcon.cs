using System.Drawing;
using System.Reflection;
using System.Windows;
using GarriVel.ThermalControls.Controller.Properties;
using GarriVel.ThermalControls.Controller.Views;
using GarriVel.ThermalControls.Controller.Views.Classes;
using GarriVel.ThermalControls.Domain;
using GarriVel.ThermalControls.Domain.Profiles.Classes.Factories;
using GarriVel.CommandCenter.Tools.Classes.TaskbarIcon;

namespace GarriVel.ThermalControls.Controller.Classes
{
    /// <summary>
    /// One tray icon is shared by the whole process. It is created once in the static constructor
    /// and never replaced.
    /// </summary>
    public class ThermalControlsTaskbarIcon
    {
        #region Properties
        //The taskbar icon
        public static readonly TaskbarIcon Icon;
        #endregion

        #region Constructor
        /// <summary>
        /// Runs once, before any member is first used. The tooltip gets its own
        /// ProfileManagerClass, built from the controller repository and a new processor.
        /// </summary>
        static ThermalControlsTaskbarIcon()
        {
            //Create the taskbar icon
            Icon = new TaskbarIcon();
            Icon.TrayMouseDoubleClick += Icon_TrayMouseDoubleClick;
            //Setup the tooltip
            ThermalDataToolTipControl thermalToolTipView = ViewFactoryClass.NewThermalToolTipView(new ProfileManagerClass()
            {
                ProfileRepository = ProfileRepositoryFactory.ProfileRepositoryforController,
                ProfileProcessor = ObjectFactory.NewProfileProcessor()
            });
            
            // The handler is attached before the tooltip is assigned, so every showing of the
            // tooltip triggers a refresh.
            thermalToolTipView.IsVisibleChanged += thermalToolTipView_IsVisibleChanged;
            Icon.TrayToolTip = thermalToolTipView;
        }
        #endregion

        #region TaskbarIcon
        //Called when a new icon need to be set for this taskbarIcon
        public static void ChangeIcon(Icon icon)
        {
            Icon.Icon = icon;
        }
        //Called when a new message need to be set for this taskbarIcon
        public static void ChangeToolTip(string message)
        {
            Icon.ToolTipText = message;
        }

        //Called to show the taskbar icon while the application is not already running
        public static void Show()
        {
            // Show uses the "ThermalControlsOff" image, while UpdateIcon uses "ThermalControls".
            Icon.Icon = readIconFromResources("ThermalControlsOff");
        }

        //Called to refresh the taskbar icon based on the ThermalControls image
        public static void UpdateIcon()
        {
            ChangeIcon(readIconFromResources("ThermalControls"));
        }

        //Called to release all taskbar icon resources
        public static void Release()
        {
            // Icon is static readonly, so after this call the class cannot show a tray icon again
            // in this process.
            Icon.Dispose(); //the icon would no longer be on the taskbar
        }

        //Returns an icon built from the embedded image
        private static System.Drawing.Icon readIconFromResources(string imageName)
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            // The name must match the embedded resource exactly, e.g. "ThermalControls" becomes
            // "GarriVel.ThermalControls.Controller.Images.ThermalControls.png". A missing resource
            // gives a null stream, and the Bitmap constructor then throws.
            string resourceName = string.Format("GarriVel.ThermalControls.Controller.Images.{0}.png", imageName);
            Bitmap bitmap = new Bitmap(assembly.GetManifestResourceStream(resourceName));
            return System.Drawing.Icon.FromHandle(bitmap.GetHicon());
        }

        static void Icon_TrayMouseDoubleClick(object sender, RoutedEventArgs e)
        {
            // An event with no subscribers is null, so it is raised only when someone listens.
            if (TrayMouseDoubleClick != null)
                TrayMouseDoubleClick(sender, e);
        }

        static void thermalToolTipView_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ThermalDataToolTipControl thermalToolTipView = sender as ThermalDataToolTipControl;

            if (thermalToolTipView != null && thermalToolTipView.IsVisible)
            {
                // The argument is true only when the selection view exists and is currently
                // visible.
                thermalToolTipView.Refresh(ViewFactoryClass.ThermalDataSelectionView != null && ViewFactoryClass.ThermalDataSelectionView.IsVisible);
            }
        }

        public static event RoutedEventHandler TrayMouseDoubleClick;
        #endregion
    }
}
