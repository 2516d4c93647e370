/*
 * Starts the controller as a single WPF instance. Startup quits in safe mode, launches two helper
 * executables from the controller's folder, sets the UI culture, and quits if another instance
 * with the same assembly name is running. It then stores command-line flags in
 * Application.Properties and shows the Main window. Unhandled dispatcher exceptions are shown in a
 * message box and end the application.
 */
using System;
using System.Reflection;
using System.Windows;
using GarriVel.CommandCenter.Tools;
using System.Globalization;
using GarriVel.CommandCenter.Tools.Classes;
using System.IO;
using GarriVel.ThermalControls.Tools.Classes;
using GarriVel.Tools;
using GarriVel.Tools.Classes;
using GarriVel.ThermalControls.Controller.Properties;
using System.Collections.Generic;

namespace GarriVel.ThermalControls.Controller
{
    public partial class App
    {
        private App()
        {
            DispatcherUnhandledException += onUnhandledException;
        }

        private void onUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            // Marking the exception handled suppresses WPF's default crash, and the handler ends
            // the app itself with Shutdown.
            e.Handled = true;

            // Access-denied errors get a localized message, and any other exception shows its full
            // text, including the stack trace.
            if (e.Exception is System.UnauthorizedAccessException)
            {
                MsgBox.Show(Controller.Properties.Resources.ControllerName.ToUpper(), Controller.Properties.Resources.AccessError);
            }
            else
            {
                MsgBox.Show(Controller.Properties.Resources.ControllerName.ToUpper(), e.Exception.ToString());
            }
            Shutdown();
        }

        private void AppStartup(object sender, StartupEventArgs args)
        {
            if (safeMode.IsSystemRunningInSafeMode)
            {
                this.Shutdown();
                return;
            }

            // Helpers are launched before the single-instance check, so even an instance that then
            // quits starts them.
            launchRequiredApplication();

            // With explicit shutdown the process keeps running after its windows close, until
            // Shutdown is called.
            ShutdownMode = ShutdownMode.OnExplicitShutdown;

            Controller.Properties.Resources.Culture = CultureInfo.CurrentUICulture;

            String appName = Assembly.GetExecutingAssembly().GetName().Name;
            if (ApplicationInstances.IsApplicationInstanceRunning(appName))
            {
                Shutdown();
                return;
            }

            ProcessArguments(args);

            new Main().Show();
        }

        private void ProcessArguments(StartupEventArgs args)
        {
            // The default is written first so the key exists even with no arguments.
            this.Properties["AutoStartup"] = false;

            foreach (String arg in args.Args)
            {
                // Lower-casing makes the flag case-insensitive, so "/AUTO" also sets AutoStartup
                // to true, and unknown arguments are ignored.
                switch (arg.ToLower())
                {
                    case "/auto":
                        this.Properties["AutoStartup"] = true;
                        break;
                }
            }
        }

        private void launchRequiredApplication()
        {
            new RequiredApplicationsLauncherApp(this.getRequiredApplications()).LaunchApplications();
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Ok, because we do not have any chan")]
        private List<RequiredAppArgs> getRequiredApplications()
        {
            var requiredApps = new List<RequiredAppArgs>();
            // The trailing backslash lets file names be appended directly to the controller's
            // folder.
            string basePath = Path.GetDirectoryName(GeneralSettings.ControllerFullName) + @"\";

            requiredApps.Add(new RequiredAppArgsClass(basePath + @"AWCCServiceController.exe", "", 2000));
            requiredApps.Add(new RequiredAppArgsClass(basePath + @"DoorController.exe", "", 0));

            return requiredApps;
        }

        private static readonly SafeModeDetector safeMode = new SafeModeDetectorClass();
    }
}
