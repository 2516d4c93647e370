/*
 * Acts as the presenter behind the lighting-theme editor view: it opens, creates, saves, applies
 * and closes theme files, and switches the same view into a separate mode for editing
 * per-application and per-game configurations. The constructor builds everything in a fixed order:
 * it starts the controller, then the device repository and editorManagement, then the on-screen
 * preview manager and the child presenters (both need editorManagement), and finally the event
 * monitor. Each user action reaches editorManagement, which holds the theme data, and then
 * refreshes the child presenters, the zone LED map and the enabled state of the buttons. Device
 * hot-plug and quick-change notifications can arrive off the UI thread and are passed to it
 * through the view's Dispatcher. Two dirty flags are kept apart: editorManagement.Modified for
 * theme edits and apiConfigWasChanged for application configurations, and every navigation path
 * asks about unsaved changes before it leaves.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Linq;
using GarriVel.GalraLix.Communication;
using GarriVel.GalraLix.Editor.Classes.ObjectFactories;
using GarriVel.GalraLix.Editor.Controls;
using GarriVel.GalraLix.Editor.Primitives;
using GarriVel.GalraLix.ModelResources;
using GarriVel.GalraLix.Tools;
using GarriVel.GalraLix.Tools.Classes;
using GarriVel.CommandCenter.Tools;
using GarriVel.CommandCenter.Tools.Classes;
using GarriVel.MasterIOBoard.Communication;
using GarriVel.Tools;
using CommonDialog = GarriVel.Tools.CommonDialog;
using FilterEntry = GarriVel.Tools.FilterEntry;
using MsgBox = GarriVel.Tools.MsgBox;
using MsgBoxButtons = GarriVel.Tools.MsgBoxButtons;
using MsgBoxIcon = GarriVel.Tools.MsgBoxIcon;
using MsgBoxResult = GarriVel.Tools.MsgBoxResult;
using Action = GarriVel.GalraLix.Tools.Action;
using GarriVel.GalraLix.Editor.Properties;
using LightFXConfigurator;
using LightFXConfigurator.Classes.Data;
using Utils = GarriVel.GalraLix.Tools.Utils;
using ObjectFactory = GarriVel.GalraLix.Tools.Classes.ObjectFactory;
using Color = System.Windows.Media.Color;

namespace GarriVel.GalraLix.Editor.Classes.Presenters
{
    /// <summary>
    /// Wires the editor view's controls to the theme model. The child presenters are built once in
    /// the constructor and report user edits back here through their events.
    /// </summary>
    public class GalraLixEditorPresenterClass : GalraLixEditorPresenter
    {
        #region constants
        /// <summary>
        /// Upper limit on the total number of actions across all zones of one visualization. It is
        /// used only when editorManagement.ActionsPerZoneAllowed reports 0, meaning there is no
        /// per-zone limit.
        /// </summary>
        private const int MAXIMUM_ACTIONS_PER_VISUALIZATION = 58;
        #endregion

        private readonly ThemesRepository predefinedThemes = EditorObjectFactory.NewPredefinedThemesRepository();
        private readonly ThemesRepository userThemes = EditorObjectFactory.NewUserThemesRepository();
        private readonly ThemeOperations themeOperations = EditorObjectFactory.NewThemeOperations();
        private readonly ControllerOperations controllerOperations = EditorObjectFactory.NewControllerOperations();
        private readonly RealTimePreviewManager realTimePreviewManager = EditorObjectFactory.NewRealTimePreviewManager();
        private readonly EditorEventManager updateEventManager = EditorObjectFactory.NewEditorEventManager();
        private readonly QuickChangeNamedEvents quickChangeEventManager = new QuickChangeNamedEvents();
        /// <summary>
        /// True while the loaded theme cannot be applied, either because it was opened in read-only
        /// mode or because IsValidTheme rejected it after a device change; it keeps the Apply
        /// button disabled.
        /// </summary>
        private bool noApplyMode;
        /// <summary>
        /// Model name of the device that the editor falls back to. It is taken from the
        /// repository's main device, or "Unknown" when there is none, and is replaced by the
        /// dominant device of the theme once a theme is synced.
        /// </summary>
        private string mainDeviceModel;
        private ModelSettings modelSettings;
        /// <summary>
        /// Set when the opened file has the ".apt" extension; it forces saving through Save As with
        /// a "copy of" file name.
        /// </summary>
        private bool isPredefinedTheme;
        /// <summary>
        /// Dirty flag for the application and game configuration screen. It changes only through
        /// refreshAPIButtonsStatus, so the API Save and Cancel buttons always match it.
        /// </summary>
        private bool apiConfigWasChanged;
        /// <summary>
        /// When true, device add and remove notifications from the repository are ignored.
        /// </summary>
        public bool S3Mode { get; set; }

        readonly EditorCustomControl view;
        readonly ZoneLedMapControl zoneLedMap;
        GalraLixDeviceRepository deviceRepository;
        DevicesPresenter devicesPresenter;
        EditorManagement editorManagement;
        OnScreenPreviewManager onScreenPreviewManager;
        BasicZonePresenter basicZonePresenter;
        ActionColorWheelPresenter actionColorPresenter;
        BasicAndAdvancedOptionsContainerPresenter optionsPresenter;
        VisualizationsPresenter visualizationsPresenter;
        ZoneActionsPresenter zoneActionsPresenter;
        TempoPresenter tempoPresenter;
        AppFXPresenter appFXPresenter;
        AppFXConfigurationPresenter appFXConfigurationPresenter;
        /// <summary>
        /// Set once a real-time preview has been sent to the hardware, so that closing a theme that
        /// is not the active one sends the active-theme notification.
        /// </summary>
        bool realtimePreviewWasDone;
        /// <summary>
        /// Set on the UI thread when a quick-change active-theme event arrives, and consumed and
        /// cleared by UpdateControllerQuickChangeMenu.
        /// </summary>
        bool quickChangeActiveThemeSetEventArrived;


        /// <summary>
        /// Full theme name, including the path, as held by editorManagement.
        /// </summary>
        public string ThemeName { get { return editorManagement.ThemeFullName; } }

        public Dictionary<string, string> PredefinedThemes
        {
            // Null when the repository itself is null; otherwise the repository's theme
            // dictionary.
            get { return predefinedThemes != null ? predefinedThemes.Themes : null; }
        }

        public Dictionary<string, string> UserThemes
        {
            get { return userThemes != null ? userThemes.Themes : null; }
        }

        public event ThemeNameChangedEventHandler ThemeNameChanged;

        /// <summary>
        /// The order of the calls matters: initializeOnScreenPreviewManager and initPresenters read
        /// editorManagement, which initializeDevices creates, and event monitoring starts last,
        /// once every handler target exists.
        /// </summary>
        public GalraLixEditorPresenterClass(EditorCustomControl mainView)
        {
            view = mainView;
            zoneLedMap = view.zoneLedMap;
            runController();
            initializeDevices();
            initializeOnScreenPreviewManager();
            initPresenters();
            refreshActiveThemeInfo();
            initializeEventManager();
        }
        /// <summary>
        /// Opens the theme passed on the command line. When that property is null or empty,
        /// OpenTheme falls back to the active theme.
        /// </summary>
        public bool SetInitialTheme()
        {
            string themeToOpen = (string)System.Windows.Application.Current.Properties["ThemeNameFromCommandLine"];
            return OpenTheme(themeToOpen, themeOperations.ShouldShowMessage(), false);
        }

        /// <summary>
        /// Returns false when unsaved API changes or the close prompt stop the switch. Opening the
        /// theme that is already open, compared case-insensitively, also returns false unless force
        /// is true, because canContinue is then never set. On Ok or ReadOnlyMode it rebuilds
        /// devices, model settings, the LED map and the mode controls from the loaded theme.
        /// </summary>
        public bool OpenTheme(string themeName, bool showMsg, bool force = false)
        {
            try
            {
                // Pending application-configuration edits have to be saved or discarded before
                // leaving that screen.
                if (!canContinueAfterSaveAPIConfig()) return false;

                // For example, an empty name, or "C:\a.ath" while "C:\b.ath" is open, gives true.
                // "C:\A.ATH" while "c:\a.ath" is open gives the value of force.
                bool shouldOpen = string.IsNullOrEmpty(themeName) || themeName.ToLower() != editorManagement.ThemeFullName.ToLower() ? true : force;
                bool canContinue = false;
                if (shouldOpen)
                    canContinue = CloseTheme(true, false);                    
                
                if (canContinue == false) return false;

                // An empty name opens the active theme; any other name opens that file.
                var result = string.IsNullOrEmpty(themeName) ? editorManagement.OpenActiveTheme(true) : editorManagement.OpenTheme(themeName, showMsg);

                switch (result)
                {
                    case LoadingThemeResult.Ok:
                    case LoadingThemeResult.ReadOnlyMode:
                        // The device list has to be rebuilt and synced with the theme first,
                        // because the calls that follow read devicesPresenter.CurrentDevice, which
                        // selectMainDevice sets.
                        initDevicesFromSystemAndSyncWithTheme();
                        modelSettings.ReadModelDataFor(devicesPresenter.CurrentDevice);
                        isEnabledControls(true);
                        showModeTabAndButtons();
                        actionColorPresenter.RefreshLayout(devicesPresenter.CurrentDevice);                        
                        initData(devicesPresenter.CurrentDevice);
                        // A read-only load keeps the theme editable on screen, but Apply stays
                        // disabled.
                        noApplyMode = result == LoadingThemeResult.ReadOnlyMode;
                        zoneLedMap.InitModel(devicesPresenter.CurrentDevice);
                        devicesPresenter.Mode = editorManagement.ThemeMode;                        
                        selectThemeButtonIfPresentInView(editorManagement.ThemeFullName);
                        setGalraLixControlsVisibilityTo(Visibility.Visible);
                        setAPIControlsVisibilityTo(Visibility.Collapsed);
                        view.buttonAdvancedMode.Content = isWorkingWithAnAdvancedTheme() ? Resources.ShowBasic.ToUpper() : Resources.ShowAdvanced.ToUpper();
                        break;
                    // The loader asks for another pass, so the command-line or active theme is
                    // opened again through SetInitialTheme.
                    case LoadingThemeResult.FirstLoadingPredefinedTheme:
                        return SetInitialTheme();
                    default:
                        return false;
                }
            }
            catch (Exception ex)
            {
                 // Any failure while opening is shown to the user, and the editor then falls back
                 // to the initial theme.
                 MsgBox.Show(ApplicationSettings.ProductName.ToUpper(), ex.Message);
                return SetInitialTheme();
            }
            refreshMenuItemsAndButtonsIsEnabledState();
            // Files with the ".apt" extension (case-sensitive check) are treated as predefined
            // themes, so a later save goes through Save As.
            if (editorManagement.ThemeFullName.EndsWith(".apt"))
                prepareOptionsForPredefinedThemes();
            return true;
        }

        /// <summary>
        /// True only when a theme is loaded and its full name is the one marked active.
        /// </summary>
        public bool IsActiveTheme()
        {
            return editorManagement.IsThemeLoaded && editorManagement.IsActiveTheme(editorManagement.ThemeFullName);
        }
        public bool NewTheme()
        {
            return newTheme();
        }

        public bool BrowseForTheme()
        {
            return browseForTheme();
        }

        /// <summary>
        /// Stops event monitoring before disposing the preview manager and the device repository,
        /// so no monitored event is handled during teardown.
        /// </summary>
        public void Release()
        {
            if (updateEventManager != null)
            {
                updateEventManager.StopMonitoring();
            }
            if (realTimePreviewManager != null)
            {
                realTimePreviewManager.Dispose();
            }
            if (deviceRepository != null)
            {
                deviceRepository.Dispose();
            }
        }

        public void ApplyChanges()
        {
            applyTheme();
        }

        public void CancelChanges()
        {
            cancelChanges();
        }

        /// <summary>
        /// A case-insensitive match with the localized "Save As" text opens the save dialog. Any
        /// other option saves in place, or falls through to Save As for new, predefined or
        /// quick-change themes.
        /// </summary>
        public void SaveChangesUsingOption(string option)
        {
            if (string.Compare(option, Resources.SaveAs, StringComparison.OrdinalIgnoreCase) == 0)
            {
                saveThemeAs();
            }
            else
            {
                saveTheme();
            }
        }
        
        /// <summary>
        /// Escape aborts the on-screen preview only while it is running; otherwise the key is
        /// ignored.
        /// </summary>
        public void ProcessKeyDown(Key key)
        {
            if (key == Key.Escape && onScreenPreviewManager.IsBusy)
            {
                onScreenPreviewManager.AbortPreview();
            }
        }

        public void ProcessPreview()
        {
            playPreview();
        }
        /// <summary>
        /// Switches the view to the application or game configuration screen. A loaded theme is
        /// closed first, with a save prompt, and a refusal at either prompt leaves the current
        /// screen in place and returns false.
        /// </summary>
        public bool ShowRegisteredAppFX(LFX_ApplicationType appFXType)
        {
            if (!canContinueAfterSaveAPIConfig()) return false;

            bool canContinue = true;
            if (editorManagement.IsThemeLoaded)
                canContinue = CloseTheme(true, false);

            if (canContinue == false) return false;
            prepareControlsForAPIThemes(appFXType);
            appFXPresenter.LoadApps(appFXType);
            return true;

        }

        /// <summary>
        /// Changing mode resets the current visualization to Type1 and reselects the default one,
        /// so zone data shown for the previous mode is not kept.
        /// </summary>
        public void ChangeThemeModeTo(WorkingMode mode)
        {

            editorManagement.SetThemeMode(mode);
            editorManagement.SetCurrentVisualization(devicesPresenter.CurrentDevice, VisualizationType.Type1);
            visualizationsPresenter.SetWorkingMode(mode);
            visualizationsPresenter.SelectDefaultVisualization();
            devicesPresenter.Mode = mode;
            refreshMenuItemsAndButtonsIsEnabledState();
            showModeTabAndButtons();
        }

        /// <summary>
        /// Maps a clicked LED group to its zone and forwards it to the advanced or the basic zone
        /// presenter. Nothing happens when there is no visualization, no zones, or no zone owns the
        /// group.
        /// </summary>
        public void GroupClicked(string groupID)
        {
            if (editorManagement.CurrentVisualization == null || editorManagement.CurrentVisualization.Zones == null || editorManagement.CurrentVisualization.Zones.Count == 0)
                return;

            Zone zone = editorManagement.CurrentVisualization.Zones.GetZoneFromGroupName(groupID);
            if (zone == null) return;

            // The keypad colour filter is removed before a normal zone is selected.
            if (actionColorPresenter.IsShowingKeypad)
                actionColorPresenter.RemoveColorFilter();

            if (isWorkingWithAnAdvancedTheme())
            {
                zoneActionsPresenter.SelectZone(zone);
            }
            else
                basicZonePresenter.SelectZone(zone);
        }

        public void IndependentLedClicked()
        {
            actionColorPresenter.SetKeypadData();
        }

        /// <summary>
        /// Returns false only when the user cancels, or when a requested save fails or is declined.
        /// Otherwise it clears the theme and resets the device list to all repository devices
        /// marked Disconnected, with the main device selected. showQuestion false skips the save
        /// prompt, so unsaved changes are dropped.
        /// </summary>
        public bool CloseTheme(bool showQuestion, bool force)
        {
            bool canContinue = true;
            bool dontSendActiveThemeNotification = false;
            if (editorManagement.Modified)
            {
                if (showQuestion)
                {
                    switch (themeOperations.ShouldSaveChangesOnClosing(force))
                    {
                        // Ok means "save". A quick-change theme is always saved under a new name;
                        // any answer other than No to the extra question (Yes or Cancel) opens
                        // Save As, and No closes without saving.
                        case MsgBoxResult.Ok:
                            // A Quick Change theme is saved with Save As...
                            if (editorManagement.IsQuickChangeTheme)
                            {
                                if (MsgBox.Show(ApplicationSettings.ProductName.ToUpper(), Resources.SaveQuickChangeThemeQuestion, 
                                    MsgBoxIcon.Question, MsgBoxButtons.YesNoCancel) != MsgBoxResult.No)
                                {
                                    canContinue = saveThemeAs();
                                }
                            }
                            else
                                canContinue = saveTheme();
                            break;
                        case MsgBoxResult.No:
                            // The user discards changes, so the active-theme notification is sent
                            // here, and the flag stops it being sent a second time below.
                            editorManagement.SendActiveThemeNotification();

                            dontSendActiveThemeNotification = true;
                            break;
                        case MsgBoxResult.Cancel:
                            canContinue = false;
                            break;
                        default:
                            break;
                    }
                }                
            }
            if (canContinue)
            {
                // A real-time preview of a non-active theme was shown, so the active-theme
                // notification is sent here as well.
                if (realtimePreviewWasDone && !editorManagement.IsActiveTheme(editorManagement.ThemeFullName) && dontSendActiveThemeNotification == false)
                {
                    editorManagement.SendActiveThemeNotification();
                }
                editorManagement.CloseTheme();
                isEnabledControls(false);
                noApplyMode = false;
                isPredefinedTheme = false;
                // After the close no theme is loaded, so initDeviceData lists every repository
                // device, not only the connected ones.
                initDeviceData(DevicesPresenceStatus.Disconnected);
                selectMainDevice();
                initData(mainDeviceModel);
                modelSettings.ReadModelDataFor(mainDeviceModel);
                actionColorPresenter.CleanLayout(mainDeviceModel);
                devicesPresenter.Sync = false;
                visualizationsPresenter.Clear();
                zoneActionsPresenter.ClearData();
                basicZonePresenter.Clear();
                view.buttonAdvancedMode.IsChecked = false;
                devicesPresenter.IsEnabled = true;
                unselectAllThemeItems();
                realtimePreviewWasDone = false;
            }
            refreshMenuItemsAndButtonsIsEnabledState();
            return canContinue;
        }

        public void SaveAPIConfig()
        {
            saveAPIConfiguration();
        }

        public void CancelAPIConfigChanges()
        {
            // Reloading the current application configuration discards the edits; the dirty flag
            // is then cleared.
            appFXPresenter.ReloadCurrentAppFX();
            refreshAPIButtonsStatus(false);
        }

        public void OpenHelpFile()
        {
            showHelp("");
        }

        public void OpenHelpFile(string topic)
        {
            showHelp(topic);
        }

        /// <summary>
        /// Looks for the help file in the full culture folder, then the two-letter language folder,
        /// then the startup folder. For "de-DE" it tries StartupPath\de-DE\galralix.chm, then
        /// StartupPath\de\galralix.chm, then StartupPath\galralix.chm. The last path is used even
        /// if that file does not exist. The topic argument is not passed on to ShowHelp.
        /// </summary>
        void showHelp(string topic = "")
        {
            string cultureName = @"\" + CultureInfo.CurrentUICulture.Name;
            string file = ApplicationSettings.StartupPath + cultureName + @"\galralix.chm";

            if (File.Exists(file) == false)
            {
                cultureName = @"\" + CultureInfo.CurrentUICulture.Name.Substring(0, 2);
                file = ApplicationSettings.StartupPath + cultureName + @"\galralix.chm";
                if (File.Exists(file) == false)
                    file = ApplicationSettings.StartupPath + @"\galralix.chm";
            }

            System.Windows.Forms.Help.ShowHelp(null, file);
        }

        public void ResetAllEvents()
        {
            appFXPresenter.ReloadCurrentAppFXFromOriginalFile();
        }

        /// <summary>
        /// Updates the quick-change state for the view's visibility. If a quick-change event
        /// arrived while the view is visible, it offers to reload the theme. The arrival flag is
        /// cleared on every call, so one event is handled at most once.
        /// </summary>
        public void UpdateControllerQuickChangeMenu()
        {
            updateQuickChangeController();

            if (this.view.IsVisible && this.quickChangeActiveThemeSetEventArrived == true)
            {
                loadThemeOnQuickChangeActiveThemeSet();
            }

            this.quickChangeActiveThemeSetEventArrived = false;
        }

        void runController()
        {
            controllerOperations.RunController();

        }


        /// <summary>
        /// Creates the repository, the devices presenter and editorManagement, in that order,
        /// because editorManagement takes the repository.
        /// </summary>
        void initializeDevices()
        {
            deviceRepository = ObjectFactory.NewGalraLixDeviceRepository();
            // Removing the handler before adding it keeps a single subscription.
            deviceRepository.DevicesAddedRemoved -= deviceRepositoryDevicesChanged;
            deviceRepository.DevicesAddedRemoved += deviceRepositoryDevicesChanged;
            
            devicesPresenter = EditorObjectFactory.NewDevicesPresenter(view.devices);
            devicesPresenter.DeviceSelectedChanged += devicesPresenterDeviceSelectedChanged;
            devicesPresenter.SyncChanged += devicesPresenterSyncChanged;
            
            editorManagement = EditorObjectFactory.NewEditorManagementClass(deviceRepository);
            editorManagement.ModifiedChanged += modifiedChanged;
            editorManagement.ThemeNameChanged += themeNameChanged;

            // mainDeviceModel is still unassigned (null) here; model data is read for real devices
            // later through ReadModelDataFor.
            modelSettings = EditorObjectFactory.NewModelSettings(mainDeviceModel);
        }

        void initializeOnScreenPreviewManager()
        {
            // The preview manager takes the tempo of the theme as it is at construction;
            // processIterationClicked updates it later with SetTempo.
            onScreenPreviewManager = EditorObjectFactory.NewOnScreenPreviewManager(zoneLedMap, editorManagement.ThemeTempo);
            onScreenPreviewManager.PreviewDone += previewManagerPreviewDone;            
        }

        void initPresenters()
        {
            basicZonePresenter = EditorObjectFactory.NewBasicZonePresenter(view.zoneControl);
            basicZonePresenter.SelectedZoneChanged += basicSelectedZoneChanged;
            basicZonePresenter.PPSColorsChanged += zonePPSColorsChanged;
            basicZonePresenter.AllZonesSelectedValueChanged +=allZonesSelectedValueChanged;
            
            actionColorPresenter = EditorObjectFactory.NewActionColorWheelPresenter(view.actionColorPickerControl);
            actionColorPresenter.DataModified += dataModifiedInActionColorPresenter;
            actionColorPresenter.KeypadColorChanged += keypadColorChanged;
            
            optionsPresenter = EditorObjectFactory.NewBasicAndAdvancedOptionsContainerPresenter(view.optionsControl);
            optionsPresenter.AllZonesSelectedChanged += optionsPresenterAllZonesSelectedChanged;
            optionsPresenter.AddApplicationClicked += optionsPresenterAddApplicationClicked;
            optionsPresenter.RemoveApplicationClicked += optionsPresenterRemoveApplicationClicked;
            optionsPresenter.AddActionClicked += optionsPresenterAddActionClicked;
            optionsPresenter.RemoveActionClicked += optionsPresenterRemoveActionClicked;
            optionsPresenter.IterationsClicked += optionsPresenterIterationsClicked;

            visualizationsPresenter = EditorObjectFactory.NewVisualizationsPresenter(view.visualizationControl, editorManagement);
            visualizationsPresenter.CurrentVisualizationChanged += currentVisualizationChanged;

            zoneActionsPresenter = EditorObjectFactory.NewZoneActionsPresenter(view.zonesActionControl);
            zoneActionsPresenter.ActionControl = view.actionColorPickerControl;
            zoneActionsPresenter.SelectedZoneChanged += advancedSelectedZoneChanged;
            zoneActionsPresenter.ZoneColorChanged += advancedZoneColorChanged;
            zoneActionsPresenter.PPSColorsChanged += advancedPPSColorsChanged;
            zoneActionsPresenter.EnabledStateChangeRequested += enabledStateChangeRequestedForLayout;
            
            tempoPresenter = EditorObjectFactory.NewTempoPresenter();

            appFXPresenter = EditorObjectFactory.NewAppFXPresenter(view.registeredApps);
            appFXPresenter.AppFXSelected += appFXPresenterAppFXSelected;
            appFXPresenter.PermissionToChangeAppFXIsRequested += appFXPresenterPermissionToChangeAppFXIsRequested;
            appFXPresenter.SetAPIDataModified += setAPIDataModified;
            // The Games and Apps navigation entries are shown only when applications of that kind
            // are registered.
            view.navGameThemes.Visibility = appFXPresenter.ThereAreRegisteredGames ? Visibility.Visible : Visibility.Collapsed;
            view.navAppThemes.Visibility = appFXPresenter.ThereAreRegisteredApps ? Visibility.Visible : Visibility.Collapsed;

            appFXConfigurationPresenter = EditorObjectFactory.NewAppFXConfigurationPresenter(view.apiConfig, view.actionColorPickerControl);
            appFXConfigurationPresenter.EnabledStateChangeRequested += enabledStateChangeRequestedForLayout;
            appFXConfigurationPresenter.SetAPIDataModified += setAPIDataModified;
            appFXConfigurationPresenter.SizeWasChanged += appFXConfigurationSizeWasChanged;
            appFXConfigurationPresenter.RestoreEvent += appFXConfigurationPresenterRestoreEvent;
        }

        private void refreshActiveThemeInfo()
        {
            if (view != null)
            {
                view.buttonActiveTheme.Tag = editorManagement.ActiveThemeFullName;
            }
        }

        /// <summary>
        /// Rebuilds the device list. For a loaded, already saved theme only present devices are
        /// listed; otherwise all repository devices are. Models that ModelValidator does not
        /// support get Hidden instead of the requested status.
        /// </summary>
        void initDeviceData(DevicesPresenceStatus presenceStatus)
        {
            List<GalraLixCapableDevice> devices = editorManagement.IsThemeLoaded && !(editorManagement.IsNewTheme)
                ? getConnectedDevices()
                : deviceRepository.AllDevices;

            // Without a main device, "Unknown" is used, which later routes selection to
            // selectUnsupportedModel.
            mainDeviceModel = deviceRepository.MainDevice == null ? DeviceModels.Unknown.ToString() : deviceRepository.MainDevice.Model;

            Devices deviceList = new Devices();
            foreach (GalraLixCapableDevice device in devices)
            {
                BitmapImage image = ThumbReader.GetThumbImage(device.Model);
                bool supported = ModelValidator.IsSupported(device.Model);
                deviceList.Add(new Device(
                                    device.Description,
                                    device.DeviceType,
                                    device.ProductId,
                                    device.Model,
                                    "",
                                    0,
                                    image,
                                    supported ? presenceStatus : DevicesPresenceStatus.Hidden));
            }
            // The selection handler is detached while the list is replaced, so no selection change
            // raised during SetData reaches processDeviceSelectedChanged; it is attached again
            // afterwards.
            devicesPresenter.DeviceSelectedChanged -= devicesPresenterDeviceSelectedChanged;
            devicesPresenter.SetData(deviceList);
            devicesPresenter.DeviceSelectedChanged += devicesPresenterDeviceSelectedChanged;
        }

        List<GalraLixCapableDevice> getConnectedDevices()
        {
            return deviceRepository.AllDevices.FindAll(device => device.IsPresent);
        }

        void initDevicesFromSystemAndSyncWithTheme()
        {
            initDeviceData(DevicesPresenceStatus.Available);
            syncDevicesListWithTheme();
            selectMainDevice();
        }

        /// <summary>
        /// Marks every device stored in the theme, then makes the theme's dominant device the main
        /// model, and finally writes the repository's devices into editorManagement.
        /// </summary>
        void syncDevicesListWithTheme()
        {
            foreach (Device device in editorManagement.GetDevices())
            {
                devicesPresenter.SetDeviceAsPresentInTheme(device);
            }

            mainDeviceModel = devicesPresenter.GetDominantDevicePresentInTheme();
            editorManagement.SetDevices(deviceRepository);
        }

        void selectMainDevice()
        {
            devicesPresenter.CurrentDevice = mainDeviceModel;
        }

        /// <summary>
        /// Runs on the UI thread after hardware was added or removed. It rebuilds and re-syncs the
        /// list, keeps the current device if it is still Available, and otherwise falls back to the
        /// main model and closes the colour picker. The selection is then processed as if the user
        /// had made it.
        /// </summary>
        void processDeviceRepositoryDevicesChanged()
        {
            Cursor preCursor = view.Cursor;
            view.Cursor = Cursors.Wait;
            string currentDevice = devicesPresenter.CurrentDevice;

            // Without a loaded theme, devices are listed as Disconnected.
            DevicesPresenceStatus presence = editorManagement.IsThemeLoaded ? DevicesPresenceStatus.Available : DevicesPresenceStatus.Disconnected;
            initDeviceData(presence);
            syncDevicesListWithTheme();

            bool deviceFound = devicesPresenter.IsDevicePresentIn(currentDevice, DevicesPresenceStatus.Available);
            if (!deviceFound)
            {
                currentDevice = mainDeviceModel;
                actionColorPresenter.CloseIfOpen();
            }

            devicesPresenter.CurrentDevice = currentDevice;
            processDeviceSelectedChanged(devicesPresenter.DeviceList[devicesPresenter.CurrentDevice]);
            view.Cursor = preCursor;
        }

        /// <summary>
        /// Decides from the device's presence flags whether to select it, or whether to ask to add
        /// it to or remove it from the theme. Models that are unknown or not named in DeviceModels
        /// (a case-sensitive Enum.IsDefined check) show the empty Unknown layout. Afterwards
        /// noApplyMode is recalculated from IsValidTheme; statuses not listed in the switch only do
        /// that recalculation.
        /// </summary>
        void processDeviceSelectedChanged(Device device)
        {

            string modelSelected = device.Model;
            if ((devicesPresenter.DeviceList[modelSelected] == null) || (modelSelected.ToLower() == DeviceModels.Unknown.ToString().ToLower()))
            {
                selectUnsupportedModel();
                noApplyMode = !editorManagement.IsValidTheme(editorManagement.ThemeFullName);
                refreshMenuItemsAndButtonsIsEnabledState();
                return;
            }
            
            switch (devicesPresenter.DeviceList[modelSelected].PresenceStatus)
            {
                case DevicesPresenceStatus.Disconnected:
                case DevicesPresenceStatus.Hidden:
                // Combined flags have to be listed as separate cases because the switch compares
                // whole values.
                case DevicesPresenceStatus.Hidden | DevicesPresenceStatus.PresentInTheme:
                case DevicesPresenceStatus.Available | DevicesPresenceStatus.PresentInTheme:
                    if (Enum.IsDefined(typeof(DeviceModels), modelSelected))
                        selectDevice(modelSelected);
                    else
                        selectUnsupportedModel();
                    break;
                // The device is in the theme but not connected. Ok removes it and rebuilds the
                // list; otherwise it is marked Available as well and selected.
                case DevicesPresenceStatus.PhysicallyNotConnected:
                case DevicesPresenceStatus.PresentInTheme:
                    if (themeOperations.ShouldRemoveDeviceFromTheme() == MsgBoxResult.Ok)
                    {
                        editorManagement.RemoveDeviceFromTheme(devicesPresenter.DeviceList[modelSelected]);
                        initDevicesFromSystemAndSyncWithTheme();
                    }
                    else
                    {
                        // The Available bit is added to the existing flags, so the next selection
                        // of this device takes the Available | PresentInTheme branch.
                        devicesPresenter.DeviceList[modelSelected].PresenceStatus |= DevicesPresenceStatus.Available;
                        if (Enum.IsDefined(typeof(DeviceModels), modelSelected))
                            selectDevice(modelSelected);
                        else
                            selectUnsupportedModel();
                    }
                    break;
                // The device is connected but not in the theme. With only one listed device it is
                // added without asking, for example a single keyboard; with more, a refusal shows
                // the Unknown layout.
                case DevicesPresenceStatus.Available:
                    if (devicesPresenter.DeviceList.Count != 1 && themeOperations.ShouldAddDeviceToTheme() != MsgBoxResult.Ok)
                    {
                        selectUnsupportedModel();
                    }
                    else
                    {
                        editorManagement.UpdateDevicesInTheme(devicesPresenter.DeviceList[modelSelected]);
                        selectDevice(modelSelected);
                    }
                    break;
            }

            noApplyMode = !editorManagement.IsValidTheme(editorManagement.ThemeFullName);
            refreshMenuItemsAndButtonsIsEnabledState();
        }

        /// <summary>
        /// Selects the "Unknown" model and clears every zone view, leaving the options panel
        /// disabled.
        /// </summary>
        void selectUnsupportedModel()
        {
            selectDevice(DeviceModels.Unknown.ToString());
            visualizationsPresenter.Clear();
            zoneActionsPresenter.ClearData();
            basicZonePresenter.InitData(null);
            optionsPresenter.IsEnabled = false;
        }

        /// <summary>
        /// Loads the layout and settings for a model. Without a loaded theme, only the empty LED
        /// map of that model is shown.
        /// </summary>
        void selectDevice(string model)
        {
            editorManagement.SetCurrentDevice(model);
            modelSettings.ReadModelDataFor(model);
            refreshPreviewButton();
            actionColorPresenter.RefreshLayout(model);
            if (editorManagement.IsThemeLoaded)
                initData(model);
            else
            {
                zoneLedMap.InitModel(model);
                zoneLedMap.InitData(null);
                visualizationsPresenter.Clear();
            }
        }

        /// <summary>
        /// Resets the visualization to Type1 for the model and refreshes the LED map, the
        /// visualization list and the basic zone list. Map data is cleared before the model changes
        /// so old zones are not drawn on the new layout.
        /// </summary>
        void initData(string modelDevice)
        {
            editorManagement.SetCurrentVisualization(modelDevice, VisualizationType.Type1);
            zoneLedMap.InitData(null);
            zoneLedMap.InitModel(modelDevice);
            zoneLedMap.InitData(editorManagement.CurrentVisualization == null ? null : editorManagement.CurrentVisualization.Zones);
            // The independent LED shows the first bank's colour when a visualization exists and
            // black otherwise.
            if (modelSettings.SupportKeypad)
                zoneLedMap.PaintIndependentLed(editorManagement.CurrentVisualization != null ? getColorForFirstBank() : Colors.Black, true);
            view.buttonAdvancedMode.IsChecked = isWorkingWithAnAdvancedTheme();
            if (visualizationsPresenter != null)
            {
                if (ModelValidator.IsSupported(modelDevice))
                {
                    visualizationsPresenter.InitData(modelDevice);
                }
                else
                {
                    visualizationsPresenter.Clear();
                    zoneActionsPresenter.ClearData();
                }
            }
            Zones zones = editorManagement.CurrentVisualization == null ? null : editorManagement.CurrentVisualization.Zones;
            basicZonePresenter.InitData(zones);
            optionsPresenter.IsEnabled = !(zones == null);
        }

        /// <summary>
        /// Reads the bank list on every call; an empty or missing list gives Transparent.
        /// </summary>
        Color getColorForFirstBank()
        {
            var bankDataList = new BankDataListReaderClass().Read();

            if (bankDataList == null || bankDataList.Count <= 0)
            {
                return Colors.Transparent;
            }
            else
            {
                return bankDataList[0].Color.Color;
            }
        }

        /// <summary>
        /// Model data is read for the main device before closing, so the DefaultTempo passed below
        /// belongs to the main device's model even if another device was selected.
        /// </summary>
        bool newTheme()
        {
            if (!canContinueAfterSaveAPIConfig()) return false;
            
            string currentDevice = devicesPresenter.CurrentDevice;
            bool isSelectedDeviceDifferent = currentDevice != mainDeviceModel;
            if (isSelectedDeviceDifferent)
                modelSettings.ReadModelDataFor(mainDeviceModel);

            bool canContinue = true;
            if (editorManagement.IsThemeLoaded)
                canContinue = CloseTheme(true, false);

            if (canContinue == false) return false;

            newThemeSteps(WorkingMode.Basic, modelSettings.DefaultTempo);
            return true;
        }

        /// <summary>
        /// Shared by newTheme and cancelChanges: it lists devices as Available, creates a theme in
        /// the given mode and tempo, records every listed device in it, and shows the normal editor
        /// layout. Controls are enabled only if CreateNewTheme succeeds.
        /// </summary>
        void newThemeSteps(WorkingMode mode, int tempo)
        {
            initDeviceData(DevicesPresenceStatus.Available);
            selectMainDevice();
            isEnabledControls(editorManagement.CreateNewTheme(mode, tempo));
            refreshMenuItemsAndButtonsIsEnabledState();
            editorManagement.UpdateDevicesInTheme(devicesPresenter.DeviceList);
            modelSettings.ReadModelDataFor(devicesPresenter.CurrentDevice);
            actionColorPresenter.RefreshLayout(devicesPresenter.CurrentDevice);
            devicesPresenter.Mode = mode;
            unselectAppsAndGamesMenu();
            setGalraLixControlsVisibilityTo(Visibility.Visible);
            setAPIControlsVisibilityTo(Visibility.Collapsed);
            view.buttonAdvancedMode.IsChecked = false;
            initData(devicesPresenter.CurrentDevice);
            showModeTabAndButtons();
            selectThemeButtonIfPresentInView(editorManagement.ThemeFullName);
        }

        /// <summary>
        /// Acts only on modified or new themes; otherwise it returns false after refreshing the
        /// buttons. Quick-change and predefined themes ask first; only a No answer stops, while Yes
        /// and Cancel continue. Existing ordinary themes are saved in place, and the rest go
        /// through Save As. A successful save clears the predefined flag.
        /// </summary>
        bool saveTheme()
        {
            bool returnValue = false;
            if (editorManagement.Modified || editorManagement.IsNewTheme)
            {
                if (editorManagement.IsQuickChangeTheme && MsgBox.Show(ApplicationSettings.ProductName.ToUpper(), Resources.SaveQuickChangeThemeQuestion, MsgBoxIcon.Question, MsgBoxButtons.YesNoCancel) == MsgBoxResult.No)
                {
                    return false;
                }
                if (isPredefinedTheme && MsgBox.Show(ApplicationSettings.ProductName.ToUpper(), Resources.SavePredefinedThemeQuestion, MsgBoxIcon.Question, MsgBoxButtons.YesNoCancel) == MsgBoxResult.No)
                {
                    return false;
                }
                // Starts the controller before writing the file.
                runController();
                if (!editorManagement.IsNewTheme && !isPredefinedTheme && !editorManagement.IsQuickChangeTheme)
                {
                    string themeFullName = editorManagement.ThemeFullName;
                    string themeName = editorManagement.ThemeName;
                    if (editorManagement.SaveTheme(themeFullName, themeName, themeOperations.ShouldShowMessage()))
                    {
                        if (!isWorkingWithAnAdvancedTheme())
                        {
                            visualizationsPresenter.InitData(devicesPresenter.CurrentDevice);
                        }
                        returnValue = true;
                        // Warns that the system is unaffected when the active theme was saved
                        // while the controller is not running.
                        if (editorManagement.IsActiveTheme(editorManagement.ThemeFullName) && !controllerOperations.IsControllerRunning() && (themeOperations.ShouldShowMessage()))
                            MsgBox.Show(ApplicationSettings.ProductName.ToUpper(), Resources.SystemNotAffectedInfo, MsgBoxIcon.Warning, MsgBoxButtons.Ok);
                    }
                }
                else
                {
                    returnValue = saveThemeAs();
                    if (returnValue)
                    {
                        isPredefinedTheme = false;
                    }
                }
            }
            refreshMenuItemsAndButtonsIsEnabledState();

            return returnValue;
        }

        /// <summary>
        /// Shows a save dialog limited to "ath (*.ath)" files under My Documents. For a predefined
        /// theme the suggested name is built from the CopyOf resource and the old name without its
        /// extension, plus ".ath". The theme name is the chosen file name without its extension,
        /// cut to 260 characters. Errors are shown and return false.
        /// </summary>
        bool saveThemeAs()
        {
            bool success = false;
            try
            {
                CommonDialog dialog = new CommonDialog();
                dialog.DefaultExtension = ".ath";
                dialog.Filter.Add(new FilterEntry(
                                      string.Format("{1} (*{0})", ".ath", ".ath".Replace(".", "")),
                                      string.Format("*{0}", ".ath")));
                dialog.InitialDirectory = ApplicationSettings.MyDocumentsPath;
                string name = Path.GetFileName(editorManagement.ThemeFullName);
                if (isPredefinedTheme)
                {
                    name = string.Format(Resources.CopyOf + ".ath", Path.GetFileNameWithoutExtension(name));
                }
                dialog.FileName = name;
                Window window = (Window)Utils.GetTopAncestor(view);
                if (dialog.ShowSave(window))
                {
                    string fullName = dialog.FileName;
                    string themeName = Path.GetFileNameWithoutExtension(fullName);
                    themeName = themeName.Substring(0, Math.Min(themeName.Length, 260));
                    if (editorManagement.SaveTheme(fullName, themeName, themeOperations.ShouldShowMessage()))
                    {
                        selectThemeButtonIfPresentInView(editorManagement.ThemeFullName);
                        success = true;
                    }
                }
            }
            catch (Exception ex)
            {
                success = false;
                MsgBox.Show(ApplicationSettings.ProductName.ToUpper(), ex.Message);
            }
            refreshMenuItemsAndButtonsIsEnabledState();
            return success;
        }

        /// <summary>
        /// The options panel is enabled only when the current visualization has at least one zone,
        /// whatever value is passed.
        /// </summary>
        void isEnabledControls(bool enabled)
        {
            actionColorPresenter.IsEnabled = enabled;
            zoneLedMap.IsEnabled = enabled;
            view.buttonAdvancedMode.IsEnabled = enabled;
            view.gridModesLayout.IsEnabled = enabled;
            optionsPresenter.IsEnabled = editorManagement.CurrentVisualization != null && editorManagement.CurrentVisualization.Zones != null && editorManagement.CurrentVisualization.Zones.Count > 0
                          ? enabled
                          : false;
        }

        void refreshMenuItemsAndButtonsIsEnabledState()
        {
            refreshSaveButton();
            refreshCancelButton();
            refreshApplyButton();
            refreshPreviewButton();
            refreshTempoVisibility();
        }

        private void refreshSaveButton()
        {
            view.SetOptionIsEnabledState(Resources.SaveAs, editorManagement.IsThemeLoaded);
            view.SetOptionIsEnabledState(Resources.SaveThemeMenu,
                editorManagement.IsThemeLoaded && (editorManagement.Modified || editorManagement.IsNewTheme));
        }

        private void refreshCancelButton()
        {
            view.IsCancelButtonEnabled = editorManagement.IsThemeLoaded && editorManagement.Modified;
        }

        private void refreshApplyButton()
        {
            // Apply needs a loaded theme that is not in noApplyMode and that is either modified or
            // not yet the active theme, so applying an unmodified active theme is disabled.
            view.IsApplyButtonEnabled = editorManagement.IsThemeLoaded && !noApplyMode
                && (editorManagement.Modified || !editorManagement.IsActiveTheme(editorManagement.ThemeFullName));
        }

        private void refreshPreviewButton()
        {
            view.buttonPreview.Content = Resources.Preview.ToUpper();
            // Preview is available only for advanced themes on models whose settings support it.
            view.IsPreviewButtonEnabled = editorManagement.IsThemeLoaded
                && isWorkingWithAnAdvancedTheme()
                && modelSettings.SupportPreview;
        }

        private void refreshTempoVisibility()
        {
            optionsPresenter.SetTempoVisibility(modelSettings.SupportTempo);
        }

        private void refreshAPISaveButton()
        {
            view.IsAPISaveButtonEnabled = apiConfigWasChanged;
        }

        private void refreshAPICancelButton()
        {
            view.IsAPICancelButtonEnabled = apiConfigWasChanged;
        }

        /// <summary>
        /// Locks the editing controls and turns the Preview button into Stop while the preview
        /// plays; false restores them. The options panel still needs zones to be enabled.
        /// </summary>
        void prepareButtonsAndMenuForPreview(bool playingPreview)
        {
            view.IsCancelButtonEnabled = !playingPreview;
            view.IsApplyButtonEnabled = !playingPreview;
            view.IsSaveButtonEnabled = !playingPreview;
            view.gridThemeData.IsEnabled = !playingPreview;
            view.buttonAdvancedMode.IsEnabled = !playingPreview;
            view.expandablePanel.IsEnabled = !playingPreview;
            view.navControl.IsEnabled = !playingPreview;
            view.gridModesLayout.IsEnabled = !playingPreview;
            zoneLedMap.IsEnabled = !playingPreview;
            optionsPresenter.IsEnabled = editorManagement.CurrentVisualization != null && editorManagement.CurrentVisualization.Zones != null && editorManagement.CurrentVisualization.Zones.Count > 0 && !playingPreview;
            view.Cursor = playingPreview ? Cursors.Wait : Cursors.Arrow;
            view.buttonPreview.Content = playingPreview ? Resources.Stop.ToUpper() : Resources.Preview.ToUpper();
            view.buttonPreview.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// An empty path from the browse dialog means the user cancelled.
        /// </summary>
        bool browseForTheme()
        {
            string fullPath = themeOperations.GetThemeFullPath(view);
            if (string.IsNullOrEmpty(fullPath))
            {
                return false;
            }
            return OpenTheme(fullPath, themeOperations.ShouldShowMessage(), false);
        }

        bool isWorkingWithAnAdvancedTheme()
        {
            return editorManagement.ThemeMode == WorkingMode.Advanced;
        }

        void prepareOptionsForPredefinedThemes()
        {
            isPredefinedTheme = true;
        }

        /// <summary>
        /// Checks the theme buttons whose string Tag equals the full name exactly (case-sensitive),
        /// unchecks the other tagged buttons, and marks the Active Theme button when the open theme
        /// is the active one.
        /// </summary>
        void selectThemeButtonIfPresentInView(string themeName)
        {
            ItemCollection themeButtonCollection = view.GetThemeButtons();
            
            foreach (object item in themeButtonCollection)
            {
                NavigationItem button = item as NavigationItem;
                if (button != null && !String.IsNullOrEmpty(button.Tag as string))
                {
                    button.IsChecked = button.Tag.ToString() == themeName;
                }
            }

            view.buttonActiveTheme.IsChecked = IsActiveTheme();

            unselectAppsAndGamesMenu();

        }
        void unselectAppsAndGamesMenu()
        {
            view.navAppThemes.IsChecked = false;
            view.navGameThemes.IsChecked = false;
        }

        void unselectAllThemeItems()
        {
            ItemCollection themeButtonCollection = view.GetThemeButtons();

            foreach (object item in themeButtonCollection)
            {
                NavigationItem button = item as NavigationItem;
                if (button != null)
                {
                    button.IsChecked = false;
                }
            }

            view.buttonActiveTheme.IsChecked = false;
        }

        /// <summary>
        /// Discards edits by closing the theme without a prompt and, for a saved theme, reopening
        /// it from disk. A new theme is rebuilt as empty and given its old name again. The name and
        /// the new-theme flag are read before CloseTheme so they are still available afterwards.
        /// </summary>
        void cancelChanges()
        {
            string currentTheme = editorManagement.ThemeFullName;
            bool isNew = editorManagement.IsNewTheme;
            setGalraLixControlsVisibilityTo(Visibility.Visible);
            setAPIControlsVisibilityTo(Visibility.Collapsed);
            editorManagement.CloseTheme();
            editorManagement.SendActiveThemeNotification();
            if (!isNew)
            {
                LoadingThemeResult result = editorManagement.OpenTheme(currentTheme, false);
                noApplyMode = result == LoadingThemeResult.ReadOnlyMode;
                unselectAppsAndGamesMenu();
                selectThemeButtonIfPresentInView(editorManagement.ThemeFullName);
                initDevicesFromSystemAndSyncWithTheme();
            }
            else
            {
                newThemeSteps(WorkingMode.Basic, modelSettings.DefaultTempo);
                editorManagement.InternalRenameTheme(currentTheme);                
            }
            
            modelSettings.ReadModelDataFor(devicesPresenter.CurrentDevice);
            view.buttonAdvancedMode.IsChecked = isWorkingWithAnAdvancedTheme();
            actionColorPresenter.RefreshLayout(devicesPresenter.CurrentDevice);
            initData(devicesPresenter.CurrentDevice);
            showModeTabAndButtons();
        }

        /// <summary>
        /// Saves first when needed, and stops if the save fails or is declined. It then makes the
        /// theme active, waits three seconds with a wait cursor, and refreshes the buttons, so
        /// Apply becomes disabled for the now active, unmodified theme.
        /// </summary>
        void applyTheme()
        {
            if ((editorManagement.Modified || editorManagement.IsNewTheme))
            {
                if (saveTheme() == false)
                {
                    return;
                }
            }
            runController();
            if (!editorManagement.IsActiveTheme(editorManagement.ThemeFullName))
            {
                editorManagement.SetThemeAsActive(editorManagement.ThemeFullName, themeOperations.ShouldShowMessage());
            }
            selectThemeButtonIfPresentInView(editorManagement.ThemeFullName);
            refreshActiveThemeInfo();
            sleep(3000);
            refreshMenuItemsAndButtonsIsEnabledState();
        }

        /// <summary>
        /// The event is never signalled, so WaitOne always returns after the timeout; the calling
        /// thread is blocked for the full time.
        /// </summary>
        void sleep(int milliseconds)
        {
            Cursor preCursor = view.Cursor;
            view.Cursor = Cursors.Wait;
            using (AutoResetEvent waitHandle = new AutoResetEvent(false))
            {
                waitHandle.Reset();
                waitHandle.WaitOne(milliseconds, false);
            }
            view.Cursor = preCursor;
        }

        /// <summary>
        /// Acts as a toggle: a second call while the preview runs aborts it. Controls are disabled
        /// even when there is no visualization to play.
        /// </summary>
        void playPreview()
        {

            if (!onScreenPreviewManager.IsBusy)
            {
                isEnabledControls(false);
                prepareButtonsAndMenuForPreview(true);
                if (editorManagement.CurrentVisualization != null)
                    onScreenPreviewManager.PlayPreview(editorManagement.CurrentVisualization);
            }
            else
            {
                onScreenPreviewManager.AbortPreview();
            }
        }

        /// <summary>
        /// When the theme controls are hidden, the menu grid spans three rows instead of two and
        /// gets a bottom margin of 7, and the vertical bar follows the menu height.
        /// </summary>
        void setGalraLixControlsVisibilityTo(Visibility value)
        {
            view.gridThemeData.Visibility = value;
            view.buttonAdvancedMode.Visibility = value;
            view.panelEdge.Visibility = value;
            optionsPresenter.Visibility = value;
            view.expandablePanel.Visibility = value;
            view.ThemeBottomButtons.Visibility = value;

            Grid.SetRowSpan(view.gridMenu, value == Visibility.Visible ? 2 : 3);
            view.gridMenu.Margin = new Thickness(view.gridMenu.Margin.Left, view.gridMenu.Margin.Top, view.gridMenu.Margin.Right, value == Visibility.Visible ? 0 : 7);
            view.imageVerticalBar.Height = view.gridMenu.Height;
        }

        /// <summary>
        /// Hiding or showing the API area also collapses its configuration panel and clears the
        /// selected application.
        /// </summary>
        void setAPIControlsVisibilityTo(Visibility value)
        {
            view.gridAPIThemesLayout.Visibility = value;
            view.APIBottomButtons.Visibility = value;
            appFXConfigurationPresenter.Collapse();
            appFXPresenter.ClearSelection();
        }

        /// <summary>
        /// The LED map highlights every selected zone, but only the first name drives the colour
        /// picker. The picker is collapsed in advanced mode or when the zone has no first action.
        /// </summary>
        void processSelectedZoneChange(List<string> zoneNames)
        {
            zoneLedMap.SelectZone(zoneNames);

            if (zoneNames == null || zoneNames.Count == 0)
                return;

            Zone zone = editorManagement.GetZone(zoneNames[0]);
            if (zone == null)
                return;

            actionColorPresenter.Mode = editorManagement.ThemeMode;
            actionColorPresenter.Visibility = zone.FirstAction == null || isWorkingWithAnAdvancedTheme()
                ? Visibility.Collapsed
                : Visibility.Visible;
            actionColorPresenter.SetData(zone.FirstAction, zone.IsColorAllowed, zone.IsMorphAllowed, zone.IsPulseAllowed, !zone.Fixed, !(editorManagement.ThemeMode == WorkingMode.Basic));
            optionsPresenter.Mode = editorManagement.ThemeMode;
        }

        /// <summary>
        /// Shows the basic or advanced layout for the theme mode and sets the mode button caption
        /// to the other mode. In basic mode the zone list is reloaded from the current
        /// visualization.
        /// </summary>
        void showModeTabAndButtons()
        {
            if (isWorkingWithAnAdvancedTheme())
            {
                actionColorPresenter.Mode = WorkingMode.Advanced;
                actionColorPresenter.Visibility = Visibility.Hidden;
                optionsPresenter.Mode = WorkingMode.Advanced;
                view.buttonAdvancedMode.Content = Resources.ShowBasic.ToUpper();

                view.gridBasicMode.Visibility = Visibility.Collapsed;
                view.gridAvancedMode.Visibility = Visibility.Visible;

                view.rectangleDividerLeft1.Visibility = Visibility.Visible;
                view.rectangleDividerLeft2.Visibility = Visibility.Visible;
            }
            else
            {
                actionColorPresenter.Mode = WorkingMode.Basic;
                actionColorPresenter.Visibility = Visibility.Visible;
                optionsPresenter.Mode = WorkingMode.Basic;
                view.buttonAdvancedMode.Content = Resources.ShowAdvanced.ToUpper();

                view.gridBasicMode.Visibility = Visibility.Visible;
                view.gridAvancedMode.Visibility = Visibility.Collapsed;

                view.rectangleDividerLeft1.Visibility = Visibility.Collapsed;
                view.rectangleDividerLeft2.Visibility = Visibility.Collapsed;

                if (editorManagement.CurrentVisualization != null)
                {
                    basicZonePresenter.InitData(editorManagement.CurrentVisualization.Zones);
                }

            }
            optionsPresenter.IsEnabled = editorManagement.CurrentVisualization != null && editorManagement.CurrentVisualization.Zones != null && editorManagement.CurrentVisualization.Zones.Count > 0;
            refreshPreviewButton();
        }

        #region Process Events

        /// <summary>
        /// Applies an edited basic-mode action to every selected zone. A power action also sets the
        /// theme's power-status colours. The map groups are reset and the selection redrawn, and
        /// the result is sent to the hardware preview.
        /// </summary>
        void processActionDataChanged(Action action)
        {
            if (action == null)
                return;
            basicZonePresenter.SetColorToSelectedZones(action.Color1, action.Color2);
            basicZonePresenter.FirstActionTypeChangedInSelectedZones(action.Type);
            if (action.Type == ActionEnum.PowerAction)
            {
                editorManagement.SetPowerStatusColors(action.Color1, action.Color2);
            }
            zoneLedMap.ResetZoneGroups();
            
            zoneLedMap.SelectZone(basicZonePresenter.GetSelectedZones());

            showPreviewInCurrentDevice();
        }

        /// <summary>
        /// An empty bank name skips writing. Only the first bank's colour repaints the independent
        /// LED; the colour text is parsed with BrushConverter and expected to produce a
        /// SolidColorBrush.
        /// </summary>
        void processKeypadColorChanged(string bank, string color, bool isFirstBank)
        {
            if (bank != "")
            {
                new BankColorDataWriterClass().Write(bank, color);
            }

            if (isFirstBank)
            {
                zoneLedMap.PaintIndependentLed(((SolidColorBrush)new BrushConverter().ConvertFromInvariantString(color)).Color, true);
            }
        }

        /// <summary>
        /// Select-all and unselect-all apply only to basic mode; in advanced mode they do nothing.
        /// </summary>
        void selectAllZones()
        {
            if (isWorkingWithAnAdvancedTheme())
            {
                return;
            }
            basicZonePresenter.SelectAllZones();
        }

        void unselectAllZones()
        {
            if (isWorkingWithAnAdvancedTheme())
            {
                return;
            }
            basicZonePresenter.UnselectAllZones();
        }

        /// <summary>
        /// Does nothing while GoDarkModeActive is set. Otherwise it sends the current theme data
        /// and tempo to the selected device and records that a preview was done.
        /// </summary>
        void showPreviewInCurrentDevice()
        {
            if (ApplicationSettings.GoDarkModeActive)
                return;

            realTimePreviewManager.Show(devicesPresenter.DeviceList[devicesPresenter.CurrentDevice].Description, editorManagement.GetPreviewData(), editorManagement.ThemeTempo);
            realtimePreviewWasDone = true;
        }

        /// <summary>
        /// Loads the new visualization into the advanced zone list and the LED map. Remove
        /// Application is enabled only for Custom visualizations; without a visualization both
        /// application buttons are disabled.
        /// </summary>
        void processCurrentVisualizationChanged(Visualization currentVisualization)
        {
            editorManagement.SetCurrentVisualization(currentVisualization);
            if (editorManagement.CurrentVisualization != null)
            {
                zoneActionsPresenter.InitData(editorManagement.CurrentVisualization.Zones, editorManagement.ThemeTempo);
                zoneLedMap.InitData(editorManagement.CurrentVisualization.Zones);
                optionsPresenter.IsEnabledRemoveApplicationButton = (editorManagement.CurrentVisualization.Type == VisualizationType.Custom);
            }
            else
            {
                zoneActionsPresenter.ClearData();
                zoneLedMap.InitData(null);
                optionsPresenter.IsEnabledAddApplicationButton = false;
                optionsPresenter.IsEnabledRemoveApplicationButton = false;
            }
        }

        /// <summary>
        /// Sets the add, remove and edit permissions for the selected zone. With a per-zone limit,
        /// for example 3, a zone holding 2 actions can still add one. With limit 0 the count is
        /// visualization-wide: zones holding 20, 20 and 18 actions total 58, which reaches
        /// MAXIMUM_ACTIONS_PER_VISUALIZATION and disables Add.
        /// </summary>
        void refreshActionButtonsStatus(string selectedZone)
        {
            Zone zone = editorManagement.CurrentVisualization.Zones[selectedZone];
            optionsPresenter.IsEnabledRemoveActionButton = zone.IsRemoveAllowed && zone.Actions.Count > 0;
            int actionsCount = 0;
            int actionsPerZoneAllowed = editorManagement.ActionsPerZoneAllowed;

            if (actionsPerZoneAllowed == 0)
            {
                actionsCount += editorManagement.CurrentVisualization.Zones.Sum(row => row.Actions.Count);
                actionsPerZoneAllowed = MAXIMUM_ACTIONS_PER_VISUALIZATION;
            }
            else
            {
                actionsCount = zone.Actions.Count;
            }
            optionsPresenter.IsEnabledAddActionButton = zone.IsAddAllowed && actionsCount < actionsPerZoneAllowed;

            zoneActionsPresenter.AllowChangeActions = zone.IsUpdateAllowed;
            // Reads the Add button state set just above, so the zone presenter's permissions
            // follow the buttons.
            zoneActionsPresenter.AllowAddActions = optionsPresenter.IsEnabledAddActionButton;
            zoneActionsPresenter.AllowDeleteActions = optionsPresenter.IsEnabledRemoveActionButton;
        }

        /// <summary>
        /// Asks the tempo presenter for the next tempo value and passes the new interval to the
        /// on-screen preview. The hardware preview is refreshed only in basic mode.
        /// </summary>
        void processIterationClicked()
        {
            editorManagement.ThemeTempo = tempoPresenter.GetNewTempoValue(modelSettings, editorManagement.ThemeTempo);
            onScreenPreviewManager.SetTempo(getTimerInterval(editorManagement.ThemeTempo));
            if (!isWorkingWithAnAdvancedTheme())
                showPreviewInCurrentDevice();
        }

        /// <summary>
        /// A tempo of 0 becomes 100; any other value is used as it is, for example 250 stays 250.
        /// </summary>
        int getTimerInterval(int tempo)
        {
            return (tempo == 0) ? 100 : tempo;
        }

        /// <summary>
        /// Hides the theme editor and the colour picker, shows the API area, and sets the title and
        /// help texts for games or for applications.
        /// </summary>
        void prepareControlsForAPIThemes(LFX_ApplicationType appFXType)
        {
            setGalraLixControlsVisibilityTo(Visibility.Collapsed);
            setAPIControlsVisibilityTo(Visibility.Visible);
            view.actionColorPickerControl.Visibility = Visibility.Hidden;
            if (appFXType == LFX_ApplicationType.LFX_AT_Game)
                view.SetText(Resources.GameThemesTitle, Resources.GameThemesDescrip, Resources.HelpGameThemes);
            else
                view.SetText(Resources.AppThemesTitle, Resources.AppThemesDescrip, Resources.HelpAppThemes);

        }

        /// <summary>
        /// Returns true when there are no pending API edits. Cancel stops the caller. Ok returns
        /// the save result. Any other answer clears the dirty flag without saving and continues.
        /// </summary>
        bool canContinueAfterSaveAPIConfig()
        {
            if (this.apiConfigWasChanged == true)
            {
                MsgBoxResult result = themeOperations.ShouldSaveChangesInAPIConfig(false);
                switch (result)
                {
                    case MsgBoxResult.Cancel:
                        return false;
                    case MsgBoxResult.Ok:
                        return this.saveAPIConfiguration();
                }

                this.refreshAPIButtonsStatus(false);
            }
            return true;
        }

        /// <summary>
        /// Saves the configuration of the selected application. On failure the dirty flag stays set
        /// and an error is shown.
        /// </summary>
        bool saveAPIConfiguration()
        {
            if (!apiConfigWasChanged) return true;

            bool success = appFXPresenter.SaveSelectedApp(appFXConfigurationPresenter.CurrentAppFXConfig);
            if (success)
                refreshAPIButtonsStatus(false);
            else
                MsgBox.Show(ApplicationSettings.ProductName.ToUpper(), Resources.SavingAPIConfigError);

            return success;
        }


        #endregion

        void refreshAPIButtonsStatus(bool changed)
        {
            apiConfigWasChanged = changed;
            this.apiModifiedChanged();
        }

        #region Events

        /// <summary>
        /// Repository events can arrive off the UI thread, so processing is marshalled
        /// synchronously to the view's Dispatcher, and skipped entirely in S3Mode.
        /// </summary>
        void deviceRepositoryDevicesChanged()
        {
            if (!S3Mode) view.Dispatcher.Invoke(DispatcherPriority.Normal, (System.Action)processDeviceRepositoryDevicesChanged);
        }

        void devicesPresenterSyncChanged(bool sync)
        {
            visualizationsPresenter.SetSyncMode(sync);
        }

        void devicesPresenterDeviceSelectedChanged(Device device)
        {
            processDeviceSelectedChanged(device);
        }

        void themeNameChanged()
        {
            if (ThemeNameChanged != null)
            {
                ThemeNameChanged();
            }
        }

        /// <summary>
        /// Refreshes only the Save menu, Cancel and Apply; Save As depends on whether a theme is
        /// loaded, not on Modified.
        /// </summary>
        void modifiedChanged()
        {
            view.SetOptionIsEnabledState(Resources.SaveThemeMenu,
            editorManagement.IsThemeLoaded && (editorManagement.Modified || editorManagement.IsNewTheme));
            refreshCancelButton();
            refreshApplyButton();
        }

        void apiModifiedChanged()
        {
            refreshAPICancelButton();
            refreshAPISaveButton();
        }

        void dataModifiedInActionColorPresenter(Action action)
        {
            processActionDataChanged(action);
        }

        void keypadColorChanged(string bank, string color, bool isFirstBank)
        {
            processKeypadColorChanged(bank, color, isFirstBank);
        }

        /// <summary>
        /// Restores the controls after the preview ends and re-highlights the advanced presenter's
        /// selected zone on the map.
        /// </summary>
        void previewManagerPreviewDone()
        {
            view.Cursor = Cursors.Arrow;
            isEnabledControls(true);
            prepareButtonsAndMenuForPreview(false);
            refreshMenuItemsAndButtonsIsEnabledState();
            zoneLedMap.ResetZoneGroups();
            zoneLedMap.SelectZone(new List<string>() { zoneActionsPresenter.SelectedZone.Name });
        }

        void basicSelectedZoneChanged(List<string> zoneNames)
        {
            processSelectedZoneChange(zoneNames);
        }

        void zonePPSColorsChanged(Color color1, Color color2)
        {
            editorManagement.SetPowerStatusColors(color1, color2);
        }

        void allZonesSelectedValueChanged(bool allZoneSelected)
        {
            optionsPresenter.SelectAllZones(allZoneSelected);
        }

        void optionsPresenterAllZonesSelectedChanged(bool allZonesSelected)
        {
            if (allZonesSelected)
            {
                selectAllZones();
            }
            else
            {
                unselectAllZones();
            }
        }

        void optionsPresenterAddApplicationClicked()
        {
            visualizationsPresenter.AddVisualization(devicesPresenter.CurrentDevice);
        }

        void optionsPresenterRemoveApplicationClicked()
        {
            visualizationsPresenter.DeleteVisualization();
        }

        void currentVisualizationChanged(Visualization currentVisualization)
        {
            processCurrentVisualizationChanged(currentVisualization);
        }

        void optionsPresenterAddActionClicked()
        {
            zoneActionsPresenter.AddActions();
            refreshActionButtonsStatus(zoneActionsPresenter.SelectedZone.Name);
        }

        void optionsPresenterRemoveActionClicked()
        {
            zoneActionsPresenter.RemoveAction(true);
            refreshActionButtonsStatus(zoneActionsPresenter.SelectedZone.Name);
        }

        void optionsPresenterIterationsClicked()
        {
            processIterationClicked();
        }

        void advancedSelectedZoneChanged(string zoneName)
        {
            // An advanced zone change is routed through the same path as a basic one, with a
            // single-name list, and then updates the action buttons for that zone.
            processSelectedZoneChange(new List<string>(new[] { zoneName }));
            refreshActionButtonsStatus(zoneName);
        }

        void advancedZoneColorChanged(string zoneName, Color newColor)
        {
            zoneLedMap.PaintZone(editorManagement.CurrentVisualization, zoneName, newColor);
        }

        void advancedPPSColorsChanged(Color color1, Color color2)
        {
            editorManagement.SetPowerStatusColors(color1, color2);
        }

        void enabledStateChangeRequestedForLayout(bool enabled)
        {
            view.gridControlLayout.IsEnabled = enabled;
        }

        /// <summary>
        /// Another application may be selected when nothing is pending, or when the save prompt
        /// lets the switch go ahead.
        /// </summary>
        bool appFXPresenterPermissionToChangeAppFXIsRequested()
        {
            return !apiConfigWasChanged || canContinueAfterSaveAPIConfig();
        }

        /// <summary>
        /// isMissing disables Reset and is passed to the configuration presenter, which is then
        /// expanded.
        /// </summary>
        void appFXPresenterAppFXSelected(AppFXConfiguration config, bool isMissing)
        {
            view.IsResetButtonEnabled = !isMissing;
            appFXConfigurationPresenter.InitData(config, isMissing);
            appFXConfigurationPresenter.Expand();
        }

        void setAPIDataModified()
        {
            refreshAPIButtonsStatus(true);
        }

        /// <summary>
        /// Reset is enabled only while the configuration panel has a non-zero size.
        /// </summary>
        void appFXConfigurationSizeWasChanged(double newSize)
        {
            appFXPresenter.SetNewSize(newSize);
            view.IsResetButtonEnabled = newSize != 0;
        }

        /// <summary>
        /// An event ID of -1 reloads the whole application configuration from its original file;
        /// any other ID restores that event's colours. Either way the configuration is marked
        /// changed.
        /// </summary>
        void appFXConfigurationPresenterRestoreEvent(int eventID)
        {
            if (eventID == -1)
            {
                appFXPresenter.ReloadCurrentAppFXFromOriginalFile();
            }
            else
            {
                uint[] colors = appFXPresenter.ReloadEventFromID(eventID);
                appFXConfigurationPresenter.RefreshColors(eventID, colors);
            }
            setAPIDataModified();
        }

        /// <summary>
        /// Handlers are attached before StartMonitoring so no early event is missed.
        /// </summary>
        void initializeEventManager()
        {
            this.updateEventManager.UpdateControllerLoadedArrived += eventManager_UpdateControllerLoadedArrived;
            this.updateEventManager.UpdateQuickChangeActiveThemeSetArrived += eventManager_UpdateQuickChangeActiveThemeSetArrived;
            this.updateEventManager.StartMonitoring();
        }

        void eventManager_UpdateControllerLoadedArrived(object sender, EventArgs e)
        {
            this.view.Dispatcher.Invoke(DispatcherPriority.Normal, (ThemeModifiedChangedEventHandler)updateQuickChangeController);
        }

        /// <summary>
        /// Only records the arrival on the UI thread; the reload prompt happens in
        /// UpdateControllerQuickChangeMenu.
        /// </summary>
        void eventManager_UpdateQuickChangeActiveThemeSetArrived(object sender, EventArgs e)
        {
            this.view.Dispatcher.Invoke(DispatcherPriority.Normal, (ThemeModifiedChangedEventHandler)(() =>
            {
                this.quickChangeActiveThemeSetEventArrived = true;
            }));
        }

        /// <summary>
        /// Quick-change events are disabled while the editor is visible and enabled while it is
        /// hidden.
        /// </summary>
        void updateQuickChangeController()
        {
            if (this.view.IsVisible)
            {
                quickChangeEventManager.Disable();
            }
            else
            {
                quickChangeEventManager.Enable();
            }
        }

        void loadThemeOnQuickChangeActiveThemeSet()
        {
            // are we working currently w/ a quick change theme and this is the active one?
            if (editorManagement.IsQuickChangeTheme && editorManagement.IsQuickChangeThemeActive)
            {
                // force is true because the active quick-change theme is normally the one already
                // open, and OpenTheme refuses to reopen the same name without force.
                if (this.themeOperations.ShouldLoadQuickChangeActiveTheme() == MsgBoxResult.Ok)
                {
                    // yes: load it
                    this.OpenTheme(editorManagement.ActiveThemeFullName, true, true);
                }
            }
            else
            {
                // Any other theme only needs its buttons refreshed, since the active theme may
                // have changed.
                refreshMenuItemsAndButtonsIsEnabledState();
            }
        }

        #endregion
    }
}
