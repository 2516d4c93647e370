namespace GarriVel.GalraLix.Controller.Classes {
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Windows.Forms;
    using GarriVel.CommandCenter.RemotingService.Domain;
    using GarriVel.GalraLix.Communication;
    using GarriVel.GalraLix.Tools;
    using GarriVel.GalraLix.Tools.Classes.Repositories;
    using GarriVel.MasterIOBoard.Communication;
    using LightFX.Themes;

    public delegate void RefreshControllerStatusEventHandler(bool enabled);

    public delegate void LightsUpdatedEventHandler();

    public delegate void SetGoDarkStatusEventHandler(bool goDarkState);

    /// <summary>
    /// Puts the active theme on every present lights device and keeps it there: while monitoring, the
    /// visualization of the application last launched (the theme's one for it, else the main one); black for
    /// Go Dark (status zones kept unless IncludeFixedZonesInGoDark); the first predefined theme as the default
    /// lights. Listens for the active-theme, Go Dark / Go Light and quick-change notifications and for devices
    /// that come and go.
    /// </summary>
    public class LightsZoneController : IDisposable {
        private const Keys GO_DARK_KEY = Keys.Pause;

        private readonly object sync = new object();
        private readonly GalraLixDeviceRepository devices;
        private readonly ControllerThemeManager themeManager;
        private readonly ModelSettings modelSettings;
        private readonly ManualResetEvent stopListening = new ManualResetEvent(false);
        private Thread notificationsThread;
        private volatile bool monitoring;
        // The application whose own visualization is shown; empty for the theme's main visualization.
        private string focusedApplication = "";

        public event RefreshControllerStatusEventHandler RefreshControllerStatus;
        public event LightsUpdatedEventHandler LightsUpdated;
        public event SetGoDarkStatusEventHandler SetGoDarkStatus;

        public LightsZoneController() {
            devices = ObjectFactory.NewGalraLixDeviceRepository();
            themeManager = new ControllerThemeManager(devices);
            modelSettings = new ModelSettings(devices.MainDevice == null ? null : devices.MainDevice.Model);
        }

        /// <summary>Full path of the theme shown (empty before one is loaded).</summary>
        public string ActiveTheme {
            get { return themeManager.Theme; }
        }

        public bool ActiveThemeIsBasicTheme {
            get { return !themeManager.Empty && themeManager.ThemeMode == WorkingMode.Basic; }
        }

        public bool IsChassisPresent {
            get { return devices.MainDevice != null; }
        }

        public int MinimumBrightness {
            get { return modelSettings.MinimumBrightness; }
        }

        public string GoDarkShortcutText {
            get { return SupportsGoDark() ? "(" + GO_DARK_KEY + ")" : ""; }
        }

        /// <summary>The virtual key of the Go Dark hotkey; 0 (no key) when the model has no Go Dark.</summary>
        public int GoDarkShortcutKeyCode {
            get { return SupportsGoDark() ? (int)GO_DARK_KEY : 0; }
        }

        public bool SupportsGoDark() {
            return modelSettings.SupportGoDark;
        }

        public bool SupportChangeBrightness() {
            return modelSettings.SupportChangeBrightness;
        }

        public void Init() {
            stopListening.Reset();
            notificationsThread = new Thread(listenNotifications) { IsBackground = true, Name = "LightsZoneController notifications" };
            notificationsThread.Start();
            devices.DevicesAddedRemoved += devices_DevicesAddedRemoved;
        }

        /// <summary>Loads the active theme (a predefined one when none is set) and shows it; false when no device shows it.</summary>
        public bool EstablishThemeActive() {
            lock (sync) {
                focusedApplication = "";
                return loadActiveTheme() && sendVisualization();
            }
        }

        public void StartMonitoring() {
            monitoring = true;
            ApplicationLaunchWatcherControllerClass.StartHookService();
        }

        public void StopMonitoring() {
            monitoring = false;
            lock (sync) {
                focusedApplication = "";
            }
        }

        public void PauseDevicesMonitoring() {
            devices.PauseMonitoring();
        }

        public void ResumeDevicesMonitoring() {
            devices.ResumeMonitoring();
        }

        public void SendCurrentVisualization() {
            lock (sync) {
                sendVisualization();
            }
        }

        /// <summary>The default lights: the main visualization of the first predefined theme that fits the devices.</summary>
        public void SetDefaultVisualization() {
            lock (sync) {
                ThemeManager defaults = new ThemeManager(devices);
                if (predefinedThemes().Any(theme => defaults.LoadTheme(theme) == LoadingThemeResult.Valid)) {
                    sendToDevices(model => defaults.GetVisualization(model, VisualizationType.Type1), defaults.ThemeTempo, colorOf);
                }
            }
        }

        /// <summary>Every zone black; status (fixed) zones keep the theme's colour unless IncludeFixedZonesInGoDark.</summary>
        public void SetBlackVisualization() {
            lock (sync) {
                if (themeManager.Empty) {
                    loadActiveTheme();
                }
                bool keepFixedZones = !ApplicationSettings.IncludeFixedZonesInGoDark;
                sendToDevices(mainVisualization, themeManager.ThemeTempo, zone => keepFixedZones && zone.Fixed ? colorOf(zone) : 0);
            }
        }

        public bool ThemeHasFixedZones() {
            lock (sync) {
                return !themeManager.Empty && themeManager.Data.Visualizations.Any(visualization => visualization.Zones.Any(zone => zone.Fixed));
            }
        }

        /// <summary>The application that got the focus (process name without extension).</summary>
        public void ProcessLostGotFocus(string application) {
            lock (sync) {
                if (!monitoring || themeManager.Empty) {
                    return;
                }
                string shown = themeManager.Data.Visualizations.Any(visualization => isVisualizationOf(visualization, application)) ? application : "";
                if (shown != focusedApplication) {
                    focusedApplication = shown;
                    sendVisualization();
                }
            }
        }

        public void SendGoDarkStateToKeypadIfNeeded(bool goDark) {
            // A keypad lights as zones of its device (SupportKeypad in the model data), so the black visualization
            // has already darkened it and the theme's visualization lights it again: nothing more to send.
        }

        /// <summary>Dims (or stops dimming) the lights of every present device; true when all of them took it.</summary>
        public bool SetDimligth(bool dimLigths, DimLigthsMode mode, int brightness) {
            List<GalraLixCapableDevice> present = presentDevices();
            return present.Count > 0 && present.All(device => device.SetDimligths(dimLigths, mode, brightness));
        }

        public void EnteringIntoS3() {
            foreach (GalraLixCapableDevice device in devices.AllDevices) {
                device.EnteringIntoS3();
            }
        }

        public void ResumingFromS3() {
            foreach (GalraLixCapableDevice device in devices.AllDevices) {
                device.ResumingFromS3();
            }
        }

        public void Dispose() {
            monitoring = false;
            stopListening.Set();
            if (notificationsThread != null) {
                notificationsThread.Join();
                notificationsThread = null;
            }
            devices.DevicesAddedRemoved -= devices_DevicesAddedRemoved;
            devices.Dispose();
        }

        private bool loadActiveTheme() {
            LoadingThemeResult result = themeManager.LoadActiveTheme();
            if (result != LoadingThemeResult.OtherError) {
                // A theme for models not present now stays the active one; showing waits for its device.
                return result == LoadingThemeResult.Valid;
            }
            // No active theme (or its file is gone): the first predefined theme that fits becomes the active one.
            string predefined = predefinedThemes().FirstOrDefault(theme => themeManager.LoadTheme(theme) == LoadingThemeResult.Valid);
            return predefined != null && themeManager.SetThemeAsActive(predefined);
        }

        private static IEnumerable<string> predefinedThemes() {
            try {
                return new PredifinedThemesRepositoryClass().Themes.Values.ToList();
            } catch (Exception e) {
                LogManager.LogException(e);
                return new string[0];
            }
        }

        private bool sendVisualization() {
            return sendToDevices(currentVisualization, themeManager.ThemeTempo, colorOf);
        }

        private Visualization mainVisualization(string model) {
            return themeManager.GetVisualization(model, VisualizationType.Type1);
        }

        private Visualization currentVisualization(string model) {
            Visualization visualization = focusedApplication.Length == 0 ? null :
                themeManager.Data.Visualizations.FirstOrDefault(item => item.Model == model && isVisualizationOf(item, focusedApplication));
            return visualization ?? mainVisualization(model);
        }

        // The theme names the program by its path or file name ("game.exe"), the launch watcher by its process name.
        private static bool isVisualizationOf(Visualization visualization, string application) {
            return visualization.Type == VisualizationType.Application && !string.IsNullOrEmpty(visualization.ApplicationName) &&
                   string.Equals(Path.GetFileNameWithoutExtension(visualization.ApplicationName), application, StringComparison.OrdinalIgnoreCase);
        }

        private static uint colorOf(Zone zone) {
            return zone.FirstAction == null ? 0 : zone.FirstAction.Color1Argb;
        }

        /// <summary>Sends each present device its model's visualization; true when at least one device showed it.</summary>
        private bool sendToDevices(Func<string, Visualization> visualizationOf, int tempo, Func<Zone, uint> zoneColor) {
            bool shown = false;
            foreach (GalraLixCapableDevice device in presentDevices()) {
                Visualization visualization = visualizationOf(device.Model);
                if (visualization == null) {
                    continue;
                }
                VisualizationData data = new VisualizationData();
                data.Commands.Add(LightCommands.SetTempo(tempo));
                foreach (Zone zone in visualization.Zones) {
                    uint argb = zoneColor(zone);
                    data.Commands.Add(LightCommands.SetColor((uint)zone.LedMask, channel(argb, 16), channel(argb, 8), channel(argb, 0)));
                }
                try {
                    shown |= device.SetVisualization(data);
                } catch (Exception e) {
                    LogManager.LogException(e);
                }
            }
            return shown;
        }

        // One colour channel, scaled by the colour's alpha (its brightness).
        private static byte channel(uint argb, int shift) {
            return (byte)(((argb >> shift) & 0xFF) * (argb >> 24) / 255);
        }

        private List<GalraLixCapableDevice> presentDevices() {
            return devices.AllDevices.Where(device => device.IsPresent).ToList();
        }

        private void listenNotifications() {
            NamedEvent[] notifications = {
                new NamedEvent(LightSystemNamedEvents.CONFIGURATION_UPDATED, true, false),
                new NamedEvent(LightSystemNamedEvents.GO_DARK, true, false),
                new NamedEvent(LightSystemNamedEvents.GO_LIGTH, true, false),
                new NamedEvent(QuickChangeNamedEvents.QUICK_CHANGE_ENABLED, true, false),
                new NamedEvent(QuickChangeNamedEvents.QUICK_CHANGE_DISABLED, true, false)
            };
            // A notification sent before the controller started is not for it: the stored settings already say it.
            foreach (NamedEvent notification in notifications) {
                notification.Reset();
            }
            WaitHandle[] handles = new WaitHandle[] { stopListening }.Concat(notifications.Select(notification => notification.Handle)).ToArray();
            int index;
            while ((index = WaitHandle.WaitAny(handles)) > 0) {
                notifications[index - 1].Reset();
                try {
                    onNotification(notifications[index - 1].Name);
                } catch (Exception e) {
                    LogManager.LogException(e);
                }
            }
        }

        private void onNotification(string name) {
            switch (name) {
                case LightSystemNamedEvents.CONFIGURATION_UPDATED:
                    activeThemeChanged();
                    break;
                case LightSystemNamedEvents.GO_DARK:
                    if (!ApplicationSettings.GoDarkModeActive) {
                        ControllerMainForm.DisabledByEvent = true;
                        raiseSetGoDarkStatus(true);
                    }
                    break;
                case LightSystemNamedEvents.GO_LIGTH:
                    if (ApplicationSettings.GoDarkModeActive) {
                        ControllerMainForm.DisabledByEvent = false;
                        raiseSetGoDarkStatus(false);
                    }
                    break;
                case QuickChangeNamedEvents.QUICK_CHANGE_ENABLED:
                    ControllerMainForm.QuickChangeEnabledByEvent = true;
                    break;
                case QuickChangeNamedEvents.QUICK_CHANGE_DISABLED:
                    ControllerMainForm.QuickChangeEnabledByEvent = false;
                    break;
            }
        }

        // In Go Dark the new theme is only loaded (Go Light shows it); a controller that is off is turned on to show it.
        private void activeThemeChanged() {
            if (ApplicationSettings.GoDarkModeActive) {
                lock (sync) {
                    loadActiveTheme();
                }
                raiseLightsUpdated();
            } else if (!monitoring) {
                raiseRefreshControllerStatus(true);
            } else if (EstablishThemeActive()) {
                raiseLightsUpdated();
            } else {
                raiseRefreshControllerStatus(false);
            }
        }

        // A device that comes back gets the lights shown now; with no device left the controller turns off (its
        // watchdog turns it on again).
        private void devices_DevicesAddedRemoved() {
            if (!monitoring) {
                return;
            }
            if (!IsChassisPresent) {
                raiseRefreshControllerStatus(false);
            } else {
                SendCurrentVisualization();
            }
        }

        private void raiseRefreshControllerStatus(bool enabled) {
            RefreshControllerStatusEventHandler handler = RefreshControllerStatus;
            if (handler != null) {
                handler(enabled);
            }
        }

        private void raiseLightsUpdated() {
            LightsUpdatedEventHandler handler = LightsUpdated;
            if (handler != null) {
                handler();
            }
        }

        private void raiseSetGoDarkStatus(bool goDark) {
            SetGoDarkStatusEventHandler handler = SetGoDarkStatus;
            if (handler != null) {
                handler(goDark);
            }
        }
    }
}
