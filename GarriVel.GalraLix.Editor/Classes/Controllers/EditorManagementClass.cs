/*
 * Wraps a single theme manager, built in the constructor from a device repository, and exposes its
 * state through properties that fall back to fixed defaults when the manager is null. Theme
 * operations (open, close, save, create, activate, add or remove visualizations) become bool or
 * result returns, and any exception is shown in a message box instead of propagating. The class
 * keeps one piece of state of its own, IsThemeLoaded, and sets it before raising ThemeNameChanged
 * so that listeners see it. The manager's PropertyChanged for IsModified is relayed as
 * ModifiedChanged. Activating a theme, or saving the active one, signals a named event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using GarriVel.GalraLix.Editor.Classes.ObjectFactories;
using GarriVel.GalraLix.Editor.Properties;
using GarriVel.GalraLix.Tools;
using Color = System.Windows.Media.Color;
using ComponentName = GarriVel.GalraLix.Editor.Classes.ApplicationComponents.EditorComponentName;
using EditorObjectFactory = GarriVel.GalraLix.Editor.Classes.ObjectFactories.EditorObjectFactory;
using MsgBox = GarriVel.Tools.MsgBox;

namespace  GarriVel.GalraLix.Editor.Classes.Controllers
{
    public class EditorManagementClass : EditorManagement
    {
        #region Fields
        /// <summary>
        /// Holds all theme state: name, mode, tempo, visualizations and devices. This class adds
        /// only the IsThemeLoaded flag on top of it.
        /// </summary>
        private readonly EditorThemeManagerClass themeManager;
        #endregion Fields

        #region Events

        /// <summary>
        /// Raised only from themeManager_PropertyChanged when the manager reports IsModified. It
        /// carries no arguments, so handlers must re-read Modified.
        /// </summary>
        public event ThemeModifiedChangedEventHandler ModifiedChanged;

        /// <summary>
        /// Raised after open (unless the result is OtherError), close, a successful save, a
        /// successful creation and an internal rename.
        /// </summary>
        public event ThemeNameChangedEventHandler ThemeNameChanged;

        #endregion Events

        #region Properties

        public bool Modified
        {
            get 
            {
                // An Empty manager reports false even if its IsModified flag is still set.
                return this.themeManager == null || this.themeManager.Empty ? false : this.themeManager.IsModified;
            }
        }

        public string ThemeName 
        { 
            get 
            {
                // Hidden behind IsThemeLoaded. After CloseTheme or an OtherError open this returns
                // "" even if the manager still holds a name, while a WrongModelError open counts
                // as loaded and shows the name.
                return this.themeManager == null || !this.IsThemeLoaded ? "" : this.themeManager.ThemeName;
            } 
        }

        public string ThemeFullName
        {
            get
            {
                // Unlike ThemeName, this does not check IsThemeLoaded. SaveTheme relies on it to
                // test whether the saved theme is the active one.
                return this.themeManager == null ? "" : this.themeManager.Theme;
            }
        }

        public string ActiveThemeFullName
        {
            get
            {
                return this.themeManager == null ? "" : this.themeManager.ActiveThemeFullName;
            }
        }

        public int ThemeTempo
        {
            get
            {
                // With no manager, reads give 100, and the setter below silently does nothing.
                return this.themeManager == null ? 100 : this.themeManager.GetThemeTempo();
            }
            set
            {
                if (this.themeManager == null)
                {
                    return;
                }

                this.themeManager.SetThemeTempo(value);
            }
        }

        public WorkingMode ThemeMode
        {
            get 
            {
                // Monitoring is the fallback mode, and it is also the mode in which SaveTheme
                // strips advanced settings.
                return this.themeManager == null ? WorkingMode.Monitoring : this.themeManager.ThemeMode;
            }
        }

        public Visualization CurrentVisualization
        { 
            get
            {
                return this.themeManager == null ? null : this.themeManager.CurrentVisualization;
            }
        }

        /// <summary>
        /// Written only by OpenTheme, CloseTheme and CreateNewTheme. SaveTheme and
        /// InternalRenameTheme leave it unchanged.
        /// </summary>
        public bool IsThemeLoaded { get; private set; }

        public bool IsNewTheme
        {
            get
            {
                return this.themeManager == null ? false : this.themeManager.IsNewTheme;
            }
        }

        public bool IsQuickChangeTheme
        {
            get
            {
                return this.themeManager == null ? false : this.themeManager.IsQuickChangeTheme;
            }
        }

        public bool IsQuickChangeThemeActive
        {
            get
            {
                return this.themeManager == null ? false : this.themeManager.IsQuickChangeThemeActive;
            }
        }

        public int ActionsPerZoneAllowed
        {
            get
            {
                return this.themeManager == null ? 0 : this.themeManager.ActionsPerZoneAllowed;
            }
        }

        public int CurrentDeviceID
        {
            get
            {
                // Fallback device ID is 1. AddVisualization stamps this value into each new
                // visualization.
                return this.themeManager == null ? 1 : this.themeManager.CurrentDeviceID;
            }
        }

        public string CurrentDevicePID
        {
            get
            {
                return this.themeManager == null ? "" : this.themeManager.CurrentDevicePID;
            }
            set
            {
                if (this.themeManager == null)
                {
                    return;
                }
                this.themeManager.CurrentDevicePID = value;
            }
        }
        #endregion Properties

        #region Constructors
        public EditorManagementClass(GalraLixDeviceRepository devices)
        {
            this.themeManager = EditorObjectFactory.NewEditorThemeController(devices);
            // This subscription is what feeds ModifiedChanged. It is never removed, so the manager
            // keeps a reference to this object for as long as it lives.
            this.themeManager.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.themeManager_PropertyChanged);
        }
        #endregion Constructors

        #region Methods
        /// <summary>
        /// Validates the file first. The notification is sent only when the manager reports
        /// successful activation. The error box appears only for an invalid theme and only when
        /// showError is true, so a valid theme that fails to activate just returns false.
        /// </summary>
        public bool SetThemeAsActive(string themeFileName, bool showError)
        {
            if (this.themeManager == null)
            {
                return false;
            }

            bool themeActivated = false;

            var validTheme = this.themeManager.IsValidTheme(themeFileName);

            if (validTheme == LoadingThemeResult.Valid)
            {
                themeActivated = this.themeManager.SetThemeAsActive(themeFileName);
                if (themeActivated)
                {
                    SendActiveThemeNotification();
                }
            }
            else if (showError)
            {
                MsgBox.Show(ApplicationSettings.ProductName.ToUpper(), Resources.UnableApplyThemeError);
            }

            return themeActivated;
        }

        public bool IsActiveTheme(string themeFileName)
        {
            return this.themeManager == null ? false : this.themeManager.IsActiveTheme(themeFileName);
        }

        /// <summary>
        /// A null or empty file name loads the active theme instead of a named file. The result
        /// maps as follows: Valid means loaded; WrongModelError means loaded, with an optional
        /// message; OtherError means not loaded. Any other value leaves IsThemeLoaded as it was,
        /// because the switch has no default.
        /// </summary>
        public LoadingThemeResult OpenTheme(string themeFileName, bool showMsg)
        {
            if (this.themeManager == null)
            {
                return LoadingThemeResult.OtherError;
            }

            LoadingThemeResult loadingThemeResult = LoadingThemeResult.OtherError;

            try
            {
                loadingThemeResult = string.IsNullOrEmpty(themeFileName) == true ? this.themeManager.LoadActiveTheme() : this.themeManager.LoadTheme(themeFileName);

                switch (loadingThemeResult)
                {
                    case LoadingThemeResult.WrongModelError:

                        if (showMsg)
                        {
                            MsgBox.Show(ApplicationSettings.ProductName.ToUpper(), Resources.OpeningWrongModelThemeError);
                        }

                        this.IsThemeLoaded = true;
                        break;

                    case LoadingThemeResult.Valid:
                        this.IsThemeLoaded = true;
                        break;

                    case LoadingThemeResult.OtherError:

                        if (showMsg)
                        {
                            MsgBox.Show(ApplicationSettings.ProductName.ToUpper(), GarriVel.GalraLix.Editor.Properties.Resources.OpenThemeError);
                        }

                        this.IsThemeLoaded = false;
                        break;
                }

                // The name-changed event fires for every result except OtherError, including
                // WrongModelError.
                if (loadingThemeResult != LoadingThemeResult.OtherError)
                {
                    this.onThemeNameChanged();
                }
            }
            catch (Exception ex)
            {
                // The exception message is shown even when showMsg is false. The result stays at
                // its initial OtherError, and IsThemeLoaded keeps its previous value if the load
                // threw before the switch.
                MsgBox.Show(ApplicationSettings.ProductName.ToUpper(), ex.Message);
            }

            return loadingThemeResult;
        }

        public LoadingThemeResult OpenActiveTheme(bool showMessage)
        {
            // The empty string routes OpenTheme to LoadActiveTheme.
            return this.OpenTheme("", showMessage);
        }

        /// <summary>
        /// Returns false if Clear throws or if a ThemeNameChanged handler throws. In the second
        /// case IsThemeLoaded has already been set to false.
        /// </summary>
        public bool CloseTheme()
        {
            if (this.themeManager == null)
            {
                return false;
            }

            bool closed = false;

            try
            {
                // Clearing comes before the name-changed event so that listeners reading ThemeName
                // and IsThemeLoaded see the cleared state.
                this.themeManager.Clear();
                this.IsThemeLoaded = false;
                this.onThemeNameChanged();

                closed = true;
            }
            catch (Exception ex)
            {
                MsgBox.Show(ApplicationSettings.ProductName.ToUpper(), ex.Message);
            }

            return closed;
        }

        public bool SaveTheme(string themeFileName, string themeName, bool showError)
        {
            if (this.themeManager == null)
            {
                return false;
            }

            bool saved = false;

            try
            {
                // In Monitoring mode, advanced settings are removed from the in-memory theme
                // before saving. The removal stands even if the save then fails.
                if (this.themeManager.ThemeMode == WorkingMode.Monitoring)
                {
                    this.themeManager.RemoveAdvancedSettings();
                }

                saved = this.themeManager.SaveTheme(themeFileName, themeName);

                if (!saved)
                {
                    // This message box is shown whenever the manager's save returns false,
                    // whatever showError is.
                    MsgBox.Show(ApplicationSettings.ProductName.ToUpper(), Resources.SavingThemeError);
                }
                else
                {
                    // When the saved theme is the active one, the named event is signalled again
                    // so that consumers of the active theme can react to the new content.
                    if (this.IsActiveTheme(this.ThemeFullName))
                    {
                        this.SendActiveThemeNotification();
                    }

                    this.onThemeNameChanged();
                }
            }
            catch (Exception ex)
            {
                MsgBox.Show(ApplicationSettings.ProductName.ToUpper(), ex.Message);
            }

            return saved;
        }

        public void SendActiveThemeNotification()
        {
            // Signals the event named CONFIGURATION_UPDATED on every call. This class never waits
            // on that event itself.
            new NamedEvent("CONFIGURATION_UPDATED", true, false).Set();

        }

        /// <summary>
        /// Passes mode and tempo straight to the manager. Only the outcome handling below is added
        /// here.
        /// </summary>
        public bool CreateNewTheme(WorkingMode mode, int tempo)
        {
            if (this.themeManager == null)
            {
                return false;
            }

            bool result = false;
            
            try
            {
                result = this.themeManager.CreateNewTheme(mode, tempo);
                // IsThemeLoaded follows the result, so a failed creation also marks no theme as
                // loaded. If CreateNewTheme throws, this line is skipped and the previous value
                // stays. It is set before the name-changed event, so listeners read the new name.
                this.IsThemeLoaded = result;
                if (result)
                {
                    this.onThemeNameChanged();
                }
            }
            catch (Exception ex)
            {
                MsgBox.Show(ApplicationSettings.ProductName.ToUpper(), ex.Message);
            }

            return result;
        }

        public bool AddVisualization(string model, string name, string applicationName)
        {
            if (this.themeManager == null)
            {
                return false;
            }

            bool applicationAdded = false;

            try
            {
                // Duplicate check by model and name: an existing match returns false without
                // touching the theme or its modified flag.
                var app = this.themeManager.GetVisualization(model, name);
                if (app != null)
                {
                    return false;
                }

                var id = this.themeManager.GetNextVisualizationID();
                // The ID comes from the manager's sequence. The type is always Monitoring, and the
                // device is the current device ID at the time of the call.
                var newApplication = new Visualization(id, 
                                                       name, 
                                                       VisualizationType.Monitoring, 
                                                       applicationName,
                                                       this.CurrentDeviceID, 
                                                       model);
                this.themeManager.AddVisualization(newApplication);

                // Setting IsModified lets the manager raise PropertyChanged, which this class
                // forwards as ModifiedChanged.
                this.themeManager.IsModified = true;
                applicationAdded = true;
            }
            catch (Exception ex)
            {
                MsgBox.Show(ApplicationSettings.ProductName.ToUpper(), ex.Message);
            }

            return applicationAdded;
        }

        public bool RemoveVisualization(string model, string name)
        {
            if (this.themeManager == null)
            {
                return false;
            }

            bool removed = false;

            try
            {
                // A visualization not found by model and name returns false, and the modified flag
                // stays as it was.
                var application = this.themeManager.GetVisualization(model, name);
                if (application == null)
                {
                    return false;
                }

                this.themeManager.RemoveVisualization(application);
                this.themeManager.IsModified = true;
                removed = true;
            }
            catch (Exception ex)
            {
                MsgBox.Show(ApplicationSettings.ProductName.ToUpper(), ex.Message);
            }

            return removed;
        }

        public bool RemoveVisualization(Visualization visualization)
        {
            if (this.themeManager == null)
            {
                return false;
            }

            bool removed = false;

            try
            {
                // A null argument returns false. A non-null one is not checked for membership, so
                // the flag is set whenever the manager's removal returns without throwing.
                if (visualization == null)
                {
                    return false;
                }

                this.themeManager.RemoveVisualization(visualization);
                this.themeManager.IsModified = true;
                removed = true;
            }
            catch (Exception ex)
            {
                MsgBox.Show(ApplicationSettings.ProductName.ToUpper(), ex.Message);
            }

            return removed;
        }

        public void ChangeThemeTempo(int tempo)
        {
            if (this.themeManager == null)
            {
                return;
            }

            // Sets the manager's ThemeTempo property directly, whereas the ThemeTempo setter of
            // this class goes through SetThemeTempo.
            this.themeManager.ThemeTempo = tempo;
        }

        public bool SetCurrentVisualization(string model, string name)
        {
            if (this.themeManager == null)
            {
                return false;
            }

            // A failed lookup passes null on, and the overload below assigns null and returns true
            // as long as the theme has any visualization.
            return this.SetCurrentVisualization(this.themeManager.GetVisualization(model, name));
        }

        public bool SetCurrentVisualization(string model, VisualizationType type)
        {
            if (this.themeManager == null)
            {
                return false;
            }

            // Lookup by type, otherwise the same as the name overload, including the null case.
            return this.SetCurrentVisualization(this.themeManager.GetVisualization(model, type));
        }

        public bool SetCurrentVisualization(Visualization visualization)
        {
            // With no visualizations, nothing is assigned and false is returned. Otherwise any
            // value, null included, is accepted.
            if (this.themeManager == null || !this.themeManager.HasVisualizations())
            {
                return false;
            }

            bool resultado = false;

            try
            {
                themeManager.CurrentVisualization = visualization;

                resultado = true;
            }
            catch(Exception ex)
            {
                MsgBox.Show(ApplicationSettings.ProductName.ToUpper(), ex.Message);
            }
            return resultado;
        }

        public Visualizations GetVisualizationsListCopy(string model)
        {
            // Returns the manager's per-model copy, so changes to the returned list are not meant
            // to reach the theme through this call. Returns null with no manager.
            return this.themeManager == null ? null : this.themeManager.GetVisualizationsCopyForModel(model);
        }

        public Zones GetDefaultZones(string model)
        {
            return this.themeManager == null ? null : this.themeManager.GetDefaultZones(model);
        }

        public void SetPowerStatusColors(Color acColor, Color dcColor)
        {
            // Unlike most members, this one has no null guard on the manager.
            this.themeManager.SetPowerStatusColors(acColor, dcColor);
        }
        #endregion Methods

        #region Event Functions

        private void onThemeNameChanged()
        {
            if (this.ThemeNameChanged != null)
            {
                this.ThemeNameChanged();
            }
        }

        #region EditorManagement


        /// <summary>
        /// Gets the devices detected.
        /// </summary>
        public Devices GetDevices()
        {
            // Passes straight through to the manager with no null guard, as do the other members
            // in this region except InternalRenameTheme and IsValidTheme.
            return this.themeManager.GetDevices();
        }

        /// <summary>
        /// Updates the device data in theme.
        /// </summary>
        /// <param name="device">The device.</param>
        public void UpdateDevicesInTheme(Device device)
        {
            this.themeManager.AddDeviceDataToTheme(device);

            // The OR adds the Present flag and keeps any presence flags already set on the device.
            device.PresenceStatus |= DevicesPresenceStatus.Present;
        }

        /// <summary>
        /// Updates the device data in theme.
        /// </summary>
        /// <param name="devices">The devices.</param>
        public void UpdateDevicesInTheme(Devices devices)
        {
            // ToList takes a snapshot, and each device is then processed in enumeration order
            // through the single-device overload.
            devices.ToList().ForEach(UpdateDevicesInTheme);
        }

        /// <summary>
        /// Sets the current device.
        /// </summary>
        /// <param name="model">The device pid.</param>
        public void SetCurrentDevice(string model)
        {
            this.themeManager.SetCurrentDevice(model);
        }

        public void RemoveDeviceFromTheme(Device device)
        {
            this.themeManager.RemoveDeviceFromTheme(device);
        }

        public void AddVisualization(Visualization application)
        {
            themeManager.AddVisualization(application);
        }

        public int GetNextVisualizationID()
        {
            return this.themeManager.GetNextVisualizationID();
        }

        public void SetDevices(GalraLixDeviceRepository devices)
        {
            this.themeManager.SetDevices(devices);
        }

        public void InternalRenameTheme(string file)
        {
            if (themeManager == null)
            {
                return;
            }

            // After the rename, the name-changed event is raised so that listeners re-read
            // ThemeName. IsThemeLoaded is left unchanged.
            themeManager.InternalRenameTheme(file);
            this.onThemeNameChanged();
        }

        public bool IsValidTheme(string name)
        {
            // Every result other than Valid, WrongModelError included, becomes false.
            return themeManager == null ? false : themeManager.IsValidTheme(name) == LoadingThemeResult.Valid;
        }
        #endregion EditorManagement

        public Zone GetZone(string zoneName)
        {
            // Indexes the current visualization's zones by name with no null checks on the
            // manager, the visualization or the zone.
            return this.themeManager.CurrentVisualization.Zones[zoneName];
        }

        /// <summary>
        /// Returns null when there is no current visualization or it has no zones. Zones without a
        /// FirstAction contribute nothing.
        /// </summary>
        public List<PreviewData> GetPreviewData()
        {
            if (this.CurrentVisualization == null || this.CurrentVisualization.Zones == null)
            {
                return null;
            }

            var controlZoneLeds = new List<PreviewData>();

            foreach (var zone in this.CurrentVisualization.Zones)
            {
                if (zone.FirstAction != null)
                {
                    foreach (var group in zone.Groups)
                    {
                        // Produces one entry per LED in every group, all sharing the zone's first
                        // action type and initial colors. For example, groups of 3 and 2 LEDs in
                        // one zone give 5 entries. LedID is cast to uint.
                        controlZoneLeds.AddRange(group.Leds.Select(led => new PreviewData((uint)led.LedID,
                                                                                            zone.FirstAction.Type,
                                                                                            zone.PrimaryInitialColor,
                                                                                            zone.SecondaryInitialColor)));
                    }
                }
            }

            return controlZoneLeds;
        }

        public void SetThemeMode(WorkingMode mode)
        {
            // This setting decides whether SaveTheme strips advanced settings, since stripping
            // happens only in Monitoring mode.
            this.themeManager.ThemeMode = mode;
        }
        #endregion Event Functions

        #region Event functions theme

        private void themeManager_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only the exact property name IsModified is forwarded; all other property changes are
            // ignored.
            if (e.PropertyName != "IsModified")
            {
                return;
            }

            if (this.ModifiedChanged != null)
            {
                this.ModifiedChanged();
            }
        }

        #endregion Event functions theme
    }
}
