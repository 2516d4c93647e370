/*
 * Runs a hidden form that owns the tray icon and menu for the lighting controller and moves it
 * between three states: monitoring enabled, disabled, and dark. The Load handler builds the tray
 * menu, registers the go-dark hotkey, picks the start state from ApplicationSettings and starts a
 * low-priority watchdog thread. That thread retries enableGalraLix while monitoring is off and no
 * flag asks for it to stay off. Menu clicks, the hotkey, Windows power and session messages and
 * LightsZoneController events all lead into enableGalraLix, DisableGalraLixEvents and goDark,
 * which share monitoringEnabled, the static DisabledBy flags and the persisted Disabled and
 * GoDarkModeActive settings. Closing stops the watchdog first, then turns monitoring off and
 * releases the controller, the launch watcher and the tray icon.
 */
namespace GarriVel.GalraLix.Controller {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Threading;
    using System.Windows.Forms;
    using GarriVel.CommandCenter.RemotingService.Domain;
    using GarriVel.CommandCenter.Tools;
    using GarriVel.CommandCenter.Tools.Classes;
    using GarriVel.MasterIOBoard.Communication;
    using GarriVel.GalraLix.ModelResources;
    using GarriVel.GalraLix.Tools;
    using GarriVel.GalraLix.Tools.Classes;
    using GarriVel.GalraLix.Controller.Classes;
    using GarriVel.GalraLix.Controller.Properties;
    using GarriVel.GalraLix.Communication;
    using GarriVel.Tools;

    public class ControllerMainForm : Form {
        /// <summary>
        /// Count of consecutive failed watchdog enable attempts after which the communication error
        /// balloon is shown; the check is an equality test, so the balloon appears once per failing
        /// streak.
        /// </summary>
        private const int ATTEMPTS_TO_ENABLE_CONTROLLER = 12;
        /// <summary>
        /// Standard Win32 message and power-broadcast codes handled in WndProc.
        /// </summary>
        private const int WM_HOTKEY = 0x0312;
        private const int WM_QUERYENDSESSION = 0x0011;
        private const int WM_ENDSESSION = 0x0016;
        private const int WM_POWERBROADCAST = 0x0218;
        private const int PBT_APMSUSPEND = 0x0004;
        private const int PBT_APMRESUMEAUTOMATIC = 0x0012;

        private MenuItem enableMenuItem;
        private MenuItem quickChangeMenuItem;
        private MenuItem goDarkGoLightMenuItem;
        private MenuItem apiMenuItem;
        private MenuItem keepFixedZonesOnMenuItem;
        private MenuItem dimLigthsOnBattery;
        private MenuItem keepDimLigthsAlways;
        private readonly TrayIconOperations trayIconOperations = ObjectFactory.NewTrayIconOperations(GalraLixTrayIcon.Icon);
        private readonly ControllerStatusEventManager controllerStatusEventManager = new ControllerStatusEventManager();
        private LightsZoneController lightZoneController;

        /// <summary>
        /// True only while LightsZoneController has established an active theme; written by
        /// enableGalraLix, goDark and DisableGalraLixEvents and read by the watchdog thread.
        /// </summary>
        private bool monitoringEnabled;
        /// <summary>
        /// Serializes enableGalraLix between the UI thread, the watchdog thread and controller
        /// events.
        /// </summary>
        private readonly object enableSync = new object();
        /// <summary>
        /// Either flag set stops the watchdog from re-enabling monitoring; DisabledByUser is set by
        /// the user toggle and by goDark, and is seeded from the persisted Disabled setting on
        /// load.
        /// </summary>
        public static volatile bool DisabledByUser = false;
        public static volatile bool DisabledByEvent = false;
        
        //Variables for watch dog timer thread, wait & pulse mechanisms
        private volatile bool continueWatching;
        /// <summary>
        /// Started at the end of init and joined in closingApplication.
        /// </summary>
        private Thread watchDogEnableControllerThread = null;
        /// <summary>
        /// Lets closingApplication wake the watchdog out of its 15-second wait.
        /// </summary>
        private readonly AutoResetEvent watchDogWait = new AutoResetEvent(false);
        /// <summary>
        /// Written only on the watchdog thread; reset to zero after a successful enable.
        /// </summary>
        private volatile int attemptCount = 0;
        /// <summary>
        /// Together with dark mode, decides whether the quick change submenu is enabled each time
        /// the tray menu pops up.
        /// </summary>
        public static volatile bool QuickChangeEnabledByEvent = true;

        private HotKeysManager hotkeyManager = null;
        /// <summary>
        /// Drops a hotkey message that arrives while the previous one is still being handled on the
        /// same thread.
        /// </summary>
        private bool processingHotKey = false;
        /// <summary>
        /// Set on suspend and cleared only after resume has reapplied the lights, so the watchdog
        /// makes no attempts in between.
        /// </summary>
        private bool s3ModeInProgress;

        private IContainer components = null;

        public ControllerMainForm() {
            InitializeComponent();
            setCorrectLanguage();
            initializeLightController();
        }

        private void setCorrectLanguage() {
            Text = Resources.ControllerName;
        }


        /// <summary>
        /// Wires the controller's events to this form; the handlers drive the same enable, disable
        /// and dark paths as the menu.
        /// </summary>
        private void initializeLightController() {
            lightZoneController = new LightsZoneController();
            lightZoneController.RefreshControllerStatus += lightZoneController_RefreshControllerStatus;
            lightZoneController.LightsUpdated += lightZoneController_LightsUpdated;
            lightZoneController.SetGoDarkStatus += lightZoneController_SetGoDarkStatus;
        }

        protected override void WndProc(ref Message m) {
            // The base window procedure runs first, so the cases below only adjust m.Result or
            // react afterwards.
            base.WndProc(ref m);
            switch (m.Msg) {
                case WM_HOTKEY:
                    if (!processingHotKey) {
                        processingHotKey = true;
                        hotkeyDetected();
                        processingHotKey = false;
                    }
                    break;
                case WM_POWERBROADCAST:
                    switch (m.WParam.ToInt32()) {
                        case PBT_APMSUSPEND:
                            s3ModeInProgress = true;
                            lightZoneController.EnteringIntoS3();
                            break;
                        case PBT_APMRESUMEAUTOMATIC:
                            // Blocks the UI thread for 25 seconds before the controller is told
                            // the system has resumed.
                            Thread.Sleep(25000);
                            lightZoneController.ResumingFromS3();
                            // After resume, dark mode is reapplied through goDark without a
                            // balloon; otherwise the current visualization is resent to the
                            // devices.
                            if (ApplicationSettings.GoDarkModeActive) {
                                goDark(false); //Don't show message
                            } else {
                                lightZoneController.SendCurrentVisualization();
                            }
                            s3ModeInProgress = false;
                            break;
                    }
                    break;
                case WM_QUERYENDSESSION:
                    // Returning 1 to WM_QUERYENDSESSION lets the session end.
                    m.Result = (IntPtr)1;
                    break;
                case WM_ENDSESSION:
                    m.Result = IntPtr.Zero;
                    //This works to resolve the issue of lag while the GUI is still being shut down...
                    Thread shutdownThread = new Thread(() => Close());
                    // The lambda calls Close on a new STA thread so this message returns at once
                    // with a zero result.
                    shutdownThread.SetApartmentState(ApartmentState.STA);
                    shutdownThread.Start();
                    break;
            }
        }

        private void hotkeyDetected() {
            goDarkClick();
        }

        /// <summary>
        /// Builds a fresh repository and theme manager on each click, makes a quick-change theme
        /// from the chosen colour string and then notifies the status event manager.
        /// </summary>
        private void quickChangeColorClick(string color) {
            GalraLixDeviceRepository galraLixDeviceRepository = ObjectFactory.NewGalraLixDeviceRepository();
            ControllerThemeManager themeManager = new ControllerThemeManager(galraLixDeviceRepository);
            themeManager.CreateUserQuickChangeActiveThemeWithColor(color);
            controllerStatusEventManager.QuickChangeActiveThemeSet();
        }

        /// <summary>
        /// Toggles dark mode from the menu item or hotkey and then tells the keypad the new dark
        /// state; going dark shows a balloon, leaving dark mode does not.
        /// </summary>
        private void goDarkClick() {
            if (!ApplicationSettings.GoDarkModeActive) {
                goDark(true);
                lightZoneController.SendGoDarkStateToKeypadIfNeeded(true);
            } else {
                // Monitoring is off after goDark, so the toggle takes the enableGalraLix path,
                // which clears the dark state.
                enableMenuItemClick(false);
                lightZoneController.SendGoDarkStateToKeypadIfNeeded(false);
            }
        }

        /// <summary>
        /// Turns all lights black and stops monitoring while keeping the app running; both menu
        /// items are disabled while the state changes and the go-dark item is re-enabled at the end
        /// so the user can go light. Exceptions are logged and not rethrown.
        /// </summary>
        private void goDark(bool showMsg) {
            try {
                enableMenuItem.Enabled = false;
                goDarkGoLightMenuItem.Enabled = false;
                string uiMode = string.Format("{0}", UIModeServiceProvider.IsFullMode ? " (" + Resources.GoDarkModeInfo + ")" : "");
                setTrayIconAndTooltip(ImagesLoader.AlienOFFIcon, string.Format("{0}{1}", ApplicationSettings.ProductName, uiMode));

                // Setting DisabledByUser keeps the watchdog from switching monitoring back on
                // while dark.
                DisabledByUser = true;
                lightZoneController.SetBlackVisualization();

                // Persists dark mode and greys out the API menu item; the persisted Disabled flag
                // is cleared so the next start goes dark rather than disabled.
                setDarkenedState(true);
                setDisabledState(false); //Just in case...
                lightZoneController.StopMonitoring();
                // Unlike DisableGalraLixEvents, dark mode also pauses device monitoring;
                // enableGalraLix resumes it.
                lightZoneController.PauseDevicesMonitoring();
                ApplicationLaunchWatcherControllerClass.StopAndDisableHookService();
                Trace.WriteLine("DETECTIONS STOPPED...");
                monitoringEnabled = false;
                enableMenuItem.Enabled = false;

                goDarkGoLightMenuItem.Enabled = true;
                // Must run after monitoringEnabled and GoDarkModeActive are updated, because it
                // reads both to set the menu texts.
                updateEnableMenuAndGoDarkMenuItems();
                if (showMsg) {
                    trayIconOperations.ShowBalloon(Resources.DarkenedInfo, ToolTipIcon.Info);
                }
            } catch (Exception e) {
                LogManager.LogException(e);
            }
        }

        /// <summary>
        /// Toggles monitoring and, when asked, shows a balloon chosen by the resulting
        /// monitoringEnabled value.
        /// </summary>
        private void enableMenuItemClick(bool showMessage) {
            toggleEnableStatusByUser();
            if (!showMessage) { return; }
            string message = (monitoringEnabled) ? Resources.StartingUpInfo : Resources.DisableNowInfo;
            trayIconOperations.ShowBalloon(message, ToolTipIcon.Info);
        }

        /// <summary>
        /// When turning monitoring on, DisabledByUser ends up true only if enableGalraLix left the
        /// Disabled setting set, and DisabledByEvent is cleared so the watchdog may retry.
        /// </summary>
        private void toggleEnableStatusByUser() {
            if (monitoringEnabled) {
                DisabledByUser = true;
                DisableGalraLixEvents(false, UIModeServiceProvider.IsFullMode, true);
            } else {
                enableGalraLix();
                DisabledByUser = ApplicationSettings.Disabled; //Controller may be disabled when enabling the monitoring if the keyboard comes from a system that is not supported by controller
                DisabledByEvent = false;
            }
        }

        /// <summary>
        /// Clears persisted dark and disabled states, restarts and resumes monitoring, then asks
        /// the controller to establish the active theme. Its return value becomes
        /// monitoringEnabled; when false, the tray shows the off icon and the enable item stays
        /// greyed while the go-dark item is re-enabled.
        /// </summary>
        private void enableGalraLix() {
            // Called from the UI thread, the watchdog thread and controller events, one at a time;
            // a second call while monitoring does nothing.
            lock (enableSync) {
                if (monitoringEnabled) {
                    return;
                }
                try {
                    enableMenuItem.Enabled = false;
                    goDarkGoLightMenuItem.Enabled = false;
                    if (ApplicationSettings.GoDarkModeActive) {
                        setDarkenedState(false);
                    }
                    if (ApplicationSettings.Disabled) {
                        setDisabledState(false);
                    }
                    lightZoneController.StartMonitoring();
                    lightZoneController.ResumeDevicesMonitoring();
                    Trace.WriteLine("DETECTIONS STARTED...");
                    // For example, if EstablishThemeActive returns false, monitoringEnabled stays
                    // false and the watchdog will try again on its next pass if no flag blocks it.
                    monitoringEnabled = lightZoneController.EstablishThemeActive();
                    updateEnableMenuAndGoDarkMenuItems();
                    if (!monitoringEnabled) {
                        setTrayIconAndTooltip(ImagesLoader.AlienOFFIcon, ApplicationSettings.ProductName);
                    } else {
                        // The tooltip names the active theme by file name only.
                        setTrayIconAndTooltip(ImagesLoader.AlienONIcon, ApplicationSettings.ProductName + ": " + Path.GetFileName(lightZoneController.ActiveTheme));
                        enableMenuItem.Enabled = true;
                    }

                    goDarkGoLightMenuItem.Enabled = true;
                } catch (Exception e) {
                    LogManager.LogException(e);
                }
            }
        }

        /// <summary>
        /// closing skips persisting the Disabled flag so an exit does not change the state used at
        /// next start; showMsg controls the balloon; sendDefault sends the default visualization
        /// before monitoring stops. It does not set any DisabledBy flag itself.
        /// </summary>
        private void DisableGalraLixEvents(bool closing, bool showMsg, bool sendDefault) {
            try {
                enableMenuItem.Enabled = false;
                goDarkGoLightMenuItem.Enabled = false;
                string uiMode = string.Format("{0}", UIModeServiceProvider.IsFullMode ? " (" + Resources.DisabledMode + ")" : "");
                setTrayIconAndTooltip(ImagesLoader.AlienOFFIcon, string.Format("{0}{1}", ApplicationSettings.ProductName, uiMode));
                if (sendDefault) {
                    lightZoneController.SetDefaultVisualization();
                }
                if (!closing) {
                    setDisabledState(true);
                }
                lightZoneController.StopMonitoring(); //This will disable all the light setups on the devices
                ApplicationLaunchWatcherControllerClass.StopAndDisableHookService();
                Trace.WriteLine("DETECTIONS STOPPED...");
                monitoringEnabled = false;

                // Both menu items are re-enabled so the user can turn monitoring back on or go
                // dark from the disabled state.
                enableMenuItem.Enabled = true;
                goDarkGoLightMenuItem.Enabled = true;
                updateEnableMenuAndGoDarkMenuItems();
                if (showMsg) {
                    trayIconOperations.ShowBalloon(Resources.DisabledInfo, ToolTipIcon.Info);
                }
            } catch (Exception e) {
                LogManager.LogException(e);
            }
        }

        private void setTrayIconAndTooltip(Icon icon, string message) {
            GalraLixTrayIcon.ChangeIcon(icon);
            GalraLixTrayIcon.ChangeToolTip(message);
        }

        private void setDarkenedState(bool darkened) {
            ApplicationSettings.GoDarkModeActive = darkened;
            setAPIAccessState(darkened);
        }

        private void setDisabledState(bool disabled) {
            ApplicationSettings.Disabled = disabled;
        }

        /// <summary>
        /// The API item reflects the persisted setting and cannot be changed while dark.
        /// </summary>
        private void setAPIAccessState(bool darkened) {
            apiMenuItem.Checked = ApplicationSettings.EnableAPIAccess;
            apiMenuItem.Enabled = !darkened;
        }

        /// <summary>
        /// Called after every state change and on LightsUpdated; the enable item is hidden while
        /// the active theme is the basic theme, and the fixed-zones item shows only when the theme
        /// has fixed zones.
        /// </summary>
        private void updateEnableMenuAndGoDarkMenuItems() {
            enableMenuItem.Text = (monitoringEnabled) ? Resources.DisableGalraLixEvents : Resources.EnableGalraLixEvents;
            enableMenuItem.Visible = !lightZoneController.ActiveThemeIsBasicTheme;
            goDarkGoLightMenuItem.Text = ApplicationSettings.GoDarkModeActive ? Resources.GoLight : Resources.GoDark;
            keepFixedZonesOnMenuItem.Visible = lightZoneController.ThemeHasFixedZones();
        }

        /// <summary>
        /// Runs on each menu popup, so changes to QuickChangeEnabledByEvent take effect the next
        /// time the menu opens.
        /// </summary>
        private void updateQuickChangeMenuItem() {
            quickChangeMenuItem.Enabled = !ApplicationSettings.GoDarkModeActive && QuickChangeEnabledByEvent;
        }

        /// <summary>
        /// Initialize main icon in the tray area and set icon message and tool Tip (The messages managed
        /// by string resource files)
        /// </summary>
        private void initializeTrayIcon() {
            configureTrayIconContextMenu();
            GalraLixTrayIcon.ChangeIcon(ImagesLoader.AlienOFFIcon);
            GalraLixTrayIcon.Show();
        }

        /// <summary>
        ///Time consuming initialization tasks goes here
        /// </summary>
        private void init() {
            // Hooks application launch detection to applicationLaunched and initializes the
            // controller before any start state is chosen.
            ApplicationLaunchWatcherControllerClass.InitWatcher(applicationLaunched);
            lightZoneController.Init();
            //Only start devices monitoring when not in disabled mode
            if (ApplicationSettings.Disabled) {
                // Starting disabled does not send the default visualization, unlike a user
                // disable.
                DisableGalraLixEvents(false, UIModeServiceProvider.IsFullMode, false);
            } else if (ApplicationSettings.GoDarkModeActive) {
                //Emulate go dark button press to start in dark mode state...
                goDark(true);
            } else {
                enableGalraLix();
            }
            //We don't need to release this thread at the disposing as we do it in closingApplication method
            watchDogEnableControllerThread = new Thread(watchDogEnableController);
            // The watchdog starts after the start state is applied, so it first sees the
            // monitoringEnabled value set above.
            watchDogEnableControllerThread.Priority = ThreadPriority.Lowest;
            watchDogEnableControllerThread.Start();
        }

        /// <summary>
        /// Needs the window handle, so it runs from Load after the form exists; the key code comes
        /// from the controller.
        /// </summary>
        private void registerHotKey() {
            hotkeyManager = new HotKeysManager(Handle, Name);
            hotkeyManager.RegisterGlobalHotKey(lightZoneController.GoDarkShortcutKeyCode, 0);
        }

        /// <summary>
        /// Maps the PC system type to a device type: 1 gives desktop, 2 gives laptop, and any other
        /// value gives the zero value of the enum. Only the laptop result is used, to decide
        /// whether the dim menu items are added.
        /// </summary>
        private LightFX.LFX_DeviceType detectChassisType() {
            const ushort SYSTEM_TYPE_DESKTOP = 1;
            const ushort SYSTEM_TYPE_LAPTOP = 2;
            PCSystemTypeReader pcSystemTypeReader = GarriVel.Tools.Classes.ObjectFactory.NewPCSystemTypeReader();
            ushort pcSystemType = pcSystemTypeReader.PCSystemType;
            LightFX.LFX_DeviceType deviceType = 0;
            switch (pcSystemType) {
                case SYSTEM_TYPE_DESKTOP:
                    deviceType = LightFX.LFX_DeviceType.DEVTYPE_CYBERELDESKTOP;
                    break;
                case SYSTEM_TYPE_LAPTOP:
                    deviceType = LightFX.LFX_DeviceType.DEVTYPE_CYBERELLAPTOP;
                    break;
            }
            return deviceType;
        }

        /// <summary>
        /// Must run before init, since goDark, enableGalraLix and DisableGalraLixEvents all use the
        /// menu items created here.
        /// </summary>
        private void configureTrayIconContextMenu() {
            string editorMenuItemName = Resources.EditorName;
            string enableMenuItemName = Resources.EnableGalraLix;
            string quickChangeMenuItemName = Resources.QuickChange;
            string goDarkMenuItemName = getGoDarkStringFormat();
            string exitMenuItemName = Resources.Exit;
            string apiMenuItemName = Resources.EnableAPIAccess;
            string fixedZonesMenuItemName = Resources.KeepStatusZones;
            string dimligthsMenuItemName = Resources.Dimligthsonbattery;
            string dimligthsAlwaysMenuItemName = Resources.KeepDimligthsalways;

            // Index of the API item in the list below, where the dim items are inserted ahead of
            // it.
            int contextPosition = 5;

            MenuItem editorMenuItem = new MenuItem(editorMenuItemName, trayIcon_GalraLixEditorItem) { DefaultItem = true };
            enableMenuItem = new MenuItem(enableMenuItemName, trayIcon_EnableGalraLixItem);
            MenuItem[] quickChangeColorMenuItems = createQuickChangeColorMenuItems();
            quickChangeMenuItem = new MenuItem(quickChangeMenuItemName, quickChangeColorMenuItems);
            // With no main device or no colour list the submenu is empty and stays hidden.
            quickChangeMenuItem.Visible = quickChangeColorMenuItems.Length > 0;
            goDarkGoLightMenuItem = new MenuItem(goDarkMenuItemName, trayIcon_GoDarkGoLightItem) {
                Enabled = !ApplicationSettings.GoDarkModeActive
            };
            apiMenuItem = new MenuItem(apiMenuItemName, trayIcon_APIItem);

            keepFixedZonesOnMenuItem = new MenuItem(fixedZonesMenuItemName, trayIcon_KeepOnStatusZones) {
                Checked = !ApplicationSettings.IncludeFixedZonesInGoDark
            };

            ContextMenu contextMenu = new ContextMenu(new [] {
                editorMenuItem, //Default option
                enableMenuItem,
                quickChangeMenuItem,
                new MenuItem("-"), //Separator
                keepFixedZonesOnMenuItem,
                apiMenuItem,
                new MenuItem("-"), //Separator
                new MenuItem(exitMenuItemName, trayIcon_ExitGalraLix) //End
            });
            contextMenu.Popup += contextMenu_Popup;
            // Inserting go dark at index 2 shifts later items by one, so contextPosition moves to
            // stay on the API item. Example without go dark: the dim-always item goes to 5, the
            // battery item to 6 and the API item moves to 7.
            if (lightZoneController.SupportsGoDark()) {
                contextMenu.MenuItems.Add(2, goDarkGoLightMenuItem);
                contextPosition++;
            }
            setAPIAccessState(ApplicationSettings.GoDarkModeActive);
            // The dim items exist only on laptops whose controller supports brightness changes;
            // their click handlers are the only code that reads them.
            if (detectChassisType() == LightFX.LFX_DeviceType.DEVTYPE_CYBERELLAPTOP && lightZoneController.SupportChangeBrightness()) {
                keepDimLigthsAlways = new MenuItem(dimligthsAlwaysMenuItemName, trayIcon_KeepDimligthsalways) { Checked = isChecked(DimLigthsMode.LIGTHS_ALWAYS) };
                contextMenu.MenuItems.Add(contextPosition, keepDimLigthsAlways);
                contextPosition++;
                dimLigthsOnBattery = new MenuItem(dimligthsMenuItemName, trayIcon_Dimligthsonbattery) { Enabled = isEnabledOnBattery(), Checked = isChecked(DimLigthsMode.BATTERY) };
                contextMenu.MenuItems.Add(contextPosition, dimLigthsOnBattery);
            }
            trayIconOperations.ChangeContextMenu(contextMenu);
            GalraLixTrayIcon.DoubleClick += trayIcon_DoubleClick;
        }

        /// <summary>
        /// The battery item can be toggled only when dim-always is off, that is in the NEVER and
        /// ALWAYS_BATTERY_ONLY settings.
        /// </summary>
        private bool isEnabledOnBattery() {
            DimLigths dimLigthsConfiguration = ApplicationSettings.DimLigths;
            return dimLigthsConfiguration == DimLigths.NEVER || dimLigthsConfiguration == DimLigths.ALWAYS_BATTERY_ONLY;
        }

        /// <summary>
        /// Maps the stored setting to the two check marks: BATTERY_ALWAYS_IN_BOTH checks both,
        /// ALWAYS_BATTERY_ONLY checks only battery, ALWAYS_BATTERY_IN_BOTH checks only dim-always,
        /// and NEVER checks neither. setDimLigths is the reverse mapping.
        /// </summary>
        private bool isChecked(DimLigthsMode mode) {
            DimLigths dimLigthsConfiguration = ApplicationSettings.DimLigths;
            return (dimLigthsConfiguration == DimLigths.BATTERY_ALWAYS_IN_BOTH) || (dimLigthsConfiguration == DimLigths.ALWAYS_BATTERY_ONLY && mode == DimLigthsMode.BATTERY)||(dimLigthsConfiguration == DimLigths.ALWAYS_BATTERY_IN_BOTH && mode == DimLigthsMode.LIGTHS_ALWAYS);
        }

        /// <summary>
        /// TrimEnd drops the trailing space left when the shortcut text is empty.
        /// </summary>
        private string getGoDarkStringFormat() {
            return string.Format("{0} {1}", Resources.GoDark, lightZoneController.GoDarkShortcutText).TrimEnd();
        }

        /// <summary>
        /// This is a workaround to enable the controller when enter to OS and applications lost the focus and the light zone controller is disabled
        /// </summary>
        private void watchDogEnableController() {
            // Retries enableGalraLix roughly every 15 seconds while monitoring is off and none of
            // DisabledByUser, DisabledByEvent or the suspend flag is set; it exits once
            // continueWatching is cleared.
            LogManager.Log(LogLevel.DEBUG, "WatchDogEnableControllerThread",
                                            "Entering to the thread. " + DateTime.Now);
            continueWatching = true;
            while (continueWatching) {
                // The flags are read without the lock, so a state change made on another thread
                // just after this check can still be followed by one enable attempt.
                if (!monitoringEnabled && !DisabledByUser && !DisabledByEvent && !s3ModeInProgress) {
                    LogManager.Log(LogLevel.INFO, "WatchDogEnableControllerThread",
                                                "Trying to enable controller. " + DateTime.Now);
                    enableGalraLix();
                    // Example: the first attempt runs as soon as the thread starts, so with
                    // 15-second waits the twelfth consecutive failure comes after about 165
                    // seconds plus the time spent in each attempt.
                    if (!monitoringEnabled) {
                        attemptCount++;
                    } else {
                        attemptCount = 0;
                    }

                    //Show communication error
                    if (attemptCount == ATTEMPTS_TO_ENABLE_CONTROLLER && lightZoneController.IsChassisPresent) {
                        // The error balloon is shown only when a chassis is present.
                        trayIconOperations.ShowBalloon(Resources.ControllerCommunicationError, ToolTipIcon.Error);
                    }
                }
                // closingApplication clears continueWatching and sets this event to cut the
                // 15-second wait short; a Set that came before the Reset is seen in the flag.
                watchDogWait.Reset();
                if (continueWatching) {
                    watchDogWait.WaitOne(15000);
                }
            }
            LogManager.Log(LogLevel.DEBUG, "WatchDogEnableControllerThread",
                                            "Closing the thread. " + DateTime.Now);
        }

        /// <summary>
        /// Creates one owner-drawn item per colour for the main device's model; each item's Tag
        /// holds its ColorData, read later by the draw and click handlers.
        /// </summary>
        private MenuItem[] createQuickChangeColorMenuItems() {
            ColorListReader colorListReader = new ColorListReader();
            List<MenuItem> colorMenuItemList = new List<MenuItem>();

            GalraLixDeviceRepository galraLixDeviceRepository = ObjectFactory.NewGalraLixDeviceRepository();
            if (galraLixDeviceRepository.MainDevice != null) {
                List<ColorData> colorList = colorListReader.ReadColorList(galraLixDeviceRepository.MainDevice.Model);
                if (colorList != null) {
                    foreach (ColorData colorData in colorList) {
                        MenuItem menuItem = new MenuItem();
                        menuItem.Click += trayIcon_QuickChangeColor;
                        menuItem.DrawItem += quickChangeColorMenuItem_DrawItem;
                        menuItem.MeasureItem += quickChangeColorMenuItem_MeasureItem;
                        menuItem.OwnerDraw = true;
                        menuItem.Tag = colorData;
                        colorMenuItemList.Add(menuItem);
                    }
                }
            }

            return colorMenuItemList.ToArray();
        }

        /// <summary>
        /// Fills the item with its display colour inset by one pixel at the top and left. When the
        /// state is exactly Selected or HotLight combined with NoAccelerator, the swatch is covered
        /// in CornflowerBlue to mark the highlighted item.
        /// </summary>
        private static void quickChangeColorMenuItem_DrawItem(Object sender, DrawItemEventArgs e) {
            MenuItem menuItem = (MenuItem)sender;
            byte a, r, g, b;
            Utils.GetColorComponents(((ColorData)menuItem.Tag).ColorToShow, out a, out r, out g, out b);
            Rectangle rectangle = new Rectangle(e.Bounds.X + 1, e.Bounds.Y + 1, e.Bounds.Width - 1, e.Bounds.Height - 1);
            using (SolidBrush brush = new SolidBrush(Color.FromArgb(a, r, g, b))) {
                e.Graphics.FillRectangle(brush, rectangle);
            }
            if (e.State == (DrawItemState.Selected | DrawItemState.NoAccelerator) || e.State == (DrawItemState.HotLight | DrawItemState.NoAccelerator)) {
                e.Graphics.FillRectangle(Brushes.CornflowerBlue, rectangle);
            }
            e.DrawFocusRectangle();
        }

        /// <summary>
        /// Every colour swatch gets the same fixed size.
        /// </summary>
        private static void quickChangeColorMenuItem_MeasureItem(Object sender, MeasureItemEventArgs e) {
            e.ItemWidth = 55;
            e.ItemHeight = 20;
        }

        /// <summary>
        /// Errors while launching the editor process are logged, not rethrown.
        /// </summary>
        private static void editorMenuItemClick() {
            try {
                ObjectFactory.NewGalraLixProcess().Start();
            } catch (Exception e) {
                LogManager.Log(LogLevel.ERROR, "Launching editor.", e.Message + " " + DateTime.Now);
            }
        }

        /// <summary>
        /// Stops the watchdog before touching the lights so it cannot re-enable monitoring during
        /// shutdown. Join blocks the UI thread until the watchdog's current pass, which may include
        /// an enableGalraLix call, has finished.
        /// </summary>
        private void closingApplication() {
            hotkeyManager?.UnregisterGlobalHotKey();
            continueWatching = false;
            watchDogWait.Set();
            if (watchDogEnableControllerThread != null) {
                watchDogEnableControllerThread.Join();//This will release the thread when closing the application
            }
            watchDogEnableControllerThread = null;

            trayIconOperations.ShowBalloon(Resources.Shutdown, ToolTipIcon.Info);

            // closing is true so the persisted Disabled flag keeps its value for the next start.
            if (monitoringEnabled) {
                DisableGalraLixEvents(true, false, false);//Don't show the message when letting the GUI is closing...
            }
            lightZoneController.Dispose();
            ApplicationLaunchWatcherControllerClass.ReleaseWatcher();
            GalraLixTrayIcon.Release();
        }

        /// <summary>
        /// Stores the combination of the two check marks as one DimLigths value; it is called only
        /// after a handler has flipped a check mark.
        /// </summary>
        private void setDimLigths() {
            if(!keepDimLigthsAlways.Checked && !dimLigthsOnBattery.Checked) {
                ApplicationSettings.DimLigths = DimLigths.NEVER;
            } else if(keepDimLigthsAlways.Checked && dimLigthsOnBattery.Checked) {
                ApplicationSettings.DimLigths = DimLigths.BATTERY_ALWAYS_IN_BOTH;
            } else if(keepDimLigthsAlways.Checked && !dimLigthsOnBattery.Checked) {
                ApplicationSettings.DimLigths = DimLigths.ALWAYS_BATTERY_IN_BOTH;
            } else if(!keepDimLigthsAlways.Checked && dimLigthsOnBattery.Checked) {
                ApplicationSettings.DimLigths = DimLigths.ALWAYS_BATTERY_ONLY;
            }
        }

        #region Event Handling...
        /// <summary>
        /// Order matters: the tray menu must exist before init, the hotkey needs the handle, and
        /// DisabledByUser must reflect the persisted Disabled flag before the watchdog starts.
        /// </summary>
        private void load(object sender, EventArgs e) {
            //Don't show the form import: this must be done before the init method
            this.Visible = false;
            initializeTrayIcon();
            registerHotKey();
            DisabledByUser = ApplicationSettings.Disabled;
            init();

            controllerStatusEventManager.Loaded();
        }

        /// <summary>
        /// Ignored while dark. A disable from here sets neither DisabledBy flag, so the watchdog
        /// keeps trying to enable again unless one of those public flags is set.
        /// </summary>
        private void lightZoneController_RefreshControllerStatus(bool enabled) {
            if (ApplicationSettings.GoDarkModeActive) { return; }
            if (!enabled) {
                DisableGalraLixEvents(false, false, true);
            } else {
                enableGalraLix();
            }
        }

        private void lightZoneController_LightsUpdated() {
            updateEnableMenuAndGoDarkMenuItems();
        }

        /// <summary>
        /// Lets the controller switch dark mode on or off; going dark here shows no balloon.
        /// </summary>
        private void lightZoneController_SetGoDarkStatus(bool goDarkState) {
            if (goDarkState) {
                goDark(false); //Don't show the message...
                lightZoneController.SendGoDarkStateToKeypadIfNeeded(true);
            } else {
                enableGalraLix(); //Keep this method calling instead of enableMenuItem.PerformClick() in order to avoid problems when 
                //enableGalraLix is called by watchdog thread and the enableMenu at the same time.
                lightZoneController.SendGoDarkStateToKeypadIfNeeded(false);
            }
        }

        private void trayIcon_GalraLixEditorItem(object sender, EventArgs e) {
            editorMenuItemClick();
        }

        /// <summary>
        /// The device change is applied first; the check mark and stored setting are flipped only
        /// when SetDimligth reports success.
        /// </summary>
        private void trayIcon_Dimligthsonbattery(object sender, EventArgs e) {
            if(lightZoneController.SetDimligth(!dimLigthsOnBattery.Checked, DimLigthsMode.BATTERY, lightZoneController.MinimumBrightness)) {
                dimLigthsOnBattery.Checked = !dimLigthsOnBattery.Checked;
                setDimLigths();
            }
        }

        private void trayIcon_KeepDimligthsalways(object sender, EventArgs e) {
            // With both checked, clicking dim-always reapplies battery dimming, unchecks
            // dim-always and re-enables the battery item, leaving ALWAYS_BATTERY_ONLY.
            if(keepDimLigthsAlways.Checked && dimLigthsOnBattery.Checked) {
                if(lightZoneController.SetDimligth(dimLigthsOnBattery.Checked, DimLigthsMode.BATTERY, lightZoneController.MinimumBrightness)) {
                    dimLigthsOnBattery.Enabled = true;
                    keepDimLigthsAlways.Checked = !keepDimLigthsAlways.Checked;
                    setDimLigths();
                }
            } else {
                // Otherwise dim-always is toggled on the device; on success the battery item is
                // enabled only while dim-always is off.
                if(lightZoneController.SetDimligth(!keepDimLigthsAlways.Checked, DimLigthsMode.LIGTHS_ALWAYS, lightZoneController.MinimumBrightness)) {
                    keepDimLigthsAlways.Checked = !keepDimLigthsAlways.Checked;
                    dimLigthsOnBattery.Enabled = !keepDimLigthsAlways.Checked;
                    setDimLigths();
                }
            }
        }

        /// <summary>
        /// Flips the check mark and stores the new value as the API access setting.
        /// </summary>
        private void trayIcon_APIItem(object sender, EventArgs e) {
            apiMenuItem.Checked = !apiMenuItem.Checked;
            ApplicationSettings.EnableAPIAccess = apiMenuItem.Checked;
        }

        /// <summary>
        /// The stored setting is the inverse of the check mark: a checked item means fixed zones
        /// are left out of go dark.
        /// </summary>
        private void trayIcon_KeepOnStatusZones(object sender, EventArgs e) {
            keepFixedZonesOnMenuItem.Checked = !keepFixedZonesOnMenuItem.Checked;
            ApplicationSettings.IncludeFixedZonesInGoDark = !keepFixedZonesOnMenuItem.Checked;
        }
        private void trayIcon_EnableGalraLixItem(object sender, EventArgs e) {
            enableMenuItemClick(false);
        }

        /// <summary>
        /// Passes the item's real colour, not its display colour, to the theme manager.
        /// </summary>
        private void trayIcon_QuickChangeColor(object sender, EventArgs e) {
            MenuItem menuItem = (MenuItem)sender;
            quickChangeColorClick(((ColorData)menuItem.Tag).RealColor);
        }

        private void trayIcon_GoDarkGoLightItem(object sender, EventArgs e) {
            goDarkClick();
        }

        private void trayIcon_ExitGalraLix(Object sender, EventArgs e) {
            Close();
        }

        private void trayIcon_DoubleClick(Object sender, EventArgs e) {
            editorMenuItemClick();
        }

        /// <summary>
        /// Every close path, including the menu Exit item and the end-of-session thread, runs
        /// closingApplication.
        /// </summary>
        private void formClosing(Object sender, FormClosingEventArgs e) {
            closingApplication();
        }

        /// <summary>
        /// Hides the form again each time it is activated, so it never shows on screen.
        /// </summary>
        private void activated(object sender, EventArgs e) {
            //Hide the gui all the time
            Visible = false;
        }

        /// <summary>
        /// Forwards the application reported by the launch watcher to the controller's focus
        /// handling.
        /// </summary>
        private void applicationLaunched(Object sender, ApplicationLaunchedEventArgs e) {
            lightZoneController.ProcessLostGotFocus(e.Application);
        }

        private void contextMenu_Popup(object sender, EventArgs e) {
            updateQuickChangeMenuItem();
        }
        #endregion

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The form starts minimized with no taskbar entry; the Load handler wired here is what
        /// starts the whole controller.
        /// </summary>
        private void InitializeComponent() {
            this.SuspendLayout();
            // 
            // ControllerMainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 264);
            this.Name = "ControllerMainForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "ControllerMainForm";
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.Load += new System.EventHandler(this.load);
            this.Activated += new System.EventHandler(this.activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.formClosing);
            this.ResumeLayout(false);

        }
    }
}
