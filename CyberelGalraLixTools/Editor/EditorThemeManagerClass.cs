using System.Linq;
using GarriVel.GalraLix.Communication;
using GarriVel.MasterIOBoard.Communication;
using MediaColor = System.Windows.Media.Color;

namespace GarriVel.GalraLix.Tools
{
    /// <summary>
    /// The editor's theme manager: the shared ThemeManager plus the device being edited, the
    /// devices the theme has visualizations for, and the rule that every change the views report
    /// through a zone list (Zones.SetDataModified) marks the theme modified. Zones the editor
    /// creates start with one colour action, so the basic mode has a colour to edit.
    /// </summary>
    public class EditorThemeManagerClass : ThemeManager
    {
        /// <summary>The first action of a zone the editor creates: a blue colour.</summary>
        public const uint DEFAULT_ZONE_COLOR = 0xFF0000F0;

        private string currentModel = "";

        public EditorThemeManagerClass(GalraLixDeviceRepository devices)
            : base(devices)
        {
            CurrentDevicePID = "";
        }

        /// <summary>Actions one zone of the current device may hold (0: the limit is per visualization).</summary>
        public int ActionsPerZoneAllowed
        {
            get { return new ModelSettings(currentModel).ActionsPerZoneAllowed; }
        }

        /// <summary>The theme's number of the device being edited (0 when the theme has none for it).</summary>
        public int CurrentDeviceID
        {
            get
            {
                Visualization visualization = data == null ? null : data.Visualizations.FirstOrDefault(v => v.Model == currentModel);
                return visualization == null ? 0 : visualization.DeviceID;
            }
        }

        public string CurrentDevicePID { get; set; }

        /// <summary>
        /// The visualization being edited. The views list copies of the theme's visualizations
        /// (GetVisualizationsCopyForModel), so one given here stands for the theme's own with its
        /// model and ID, which is the one made current and edited.
        /// </summary>
        public override Visualization CurrentVisualization
        {
            get { return base.CurrentVisualization; }
            set
            {
                Visualization own = value == null || data == null ? null : data.Visualizations.FirstOrDefault(v => v.ID == value.ID && v.Model == value.Model);
                base.CurrentVisualization = own ?? value;
            }
        }

        public override LoadingThemeResult LoadTheme(string themeFileName)
        {
            LoadingThemeResult result = base.LoadTheme(themeFileName);
            watchZones();
            return result;
        }

        public override bool CreateNewTheme(WorkingMode mode, int tempo)
        {
            bool created = base.CreateNewTheme(mode, tempo);
            if (created)
            {
                watchZones();
            }
            return created;
        }

        public override Zones GetDefaultZones(string model)
        {
            Zones zones = base.GetDefaultZones(model);
            foreach (Zone zone in zones)
            {
                addFirstAction(zone);
            }
            return zones;
        }

        public override void AddVisualization(Visualization visualization)
        {
            base.AddVisualization(visualization);
            watch(visualization);
        }

        public void SetCurrentDevice(string model)
        {
            currentModel = model ?? "";
            GalraLixCapableDevice device = findDevice(currentModel);
            CurrentDevicePID = device == null ? "" : device.ProductId;
        }

        public void SetDevices(GalraLixDeviceRepository devices)
        {
            this.devices = devices;
        }

        /// <summary>The devices the theme has visualizations for, one a model.</summary>
        public Devices GetDevices()
        {
            Devices result = new Devices();
            if (data == null)
            {
                return result;
            }
            foreach (Visualization visualization in data.Visualizations.Where(v => v.Type == VisualizationType.Type1))
            {
                if (result[visualization.Model] != null)
                {
                    continue;
                }
                GalraLixCapableDevice device = findDevice(visualization.Model);
                result.Add(new Device(device == null ? visualization.Model : device.Description,
                                      device == null ? default(DeviceType) : device.DeviceType,
                                      device == null ? "" : device.ProductId,
                                      visualization.Model, "", visualization.DeviceID, null, DevicesPresenceStatus.PresentInTheme));
            }
            return result;
        }

        /// <summary>Gives the theme a main visualization for the device's model when it has none (a new device number).</summary>
        public void AddDeviceDataToTheme(Device device)
        {
            if (data == null)
            {
                return;
            }
            Visualization existing = data.Visualizations.FirstOrDefault(v => v.Model == device.Model);
            if (existing != null)
            {
                device.DeviceID = existing.DeviceID;
                return;
            }

            device.DeviceID = data.Visualizations.Count == 0 ? 1 : data.Visualizations.Max(v => v.DeviceID) + 1;
            Visualization visualization = new Visualization(GetNextVisualizationID(), device.Model, VisualizationType.Type1, "", device.DeviceID, device.Model);
            visualization.Zones = GetDefaultZones(device.Model);
            AddVisualization(visualization);
            IsModified = true;
        }

        public void RemoveDeviceFromTheme(Device device)
        {
            if (data == null)
            {
                return;
            }
            foreach (Visualization visualization in data.Visualizations.Where(v => v.Model == device.Model).ToList())
            {
                RemoveVisualization(visualization);
            }
            IsModified = true;
        }

        /// <summary>The plugged-in (AC) and on-battery (DC) colours of the current visualization's power-states zones.</summary>
        public void SetPowerStatusColors(MediaColor acColor, MediaColor dcColor)
        {
            if (CurrentVisualization == null)
            {
                return;
            }
            foreach (Zone zone in CurrentVisualization.Zones.Where(zone => zone.HasPseudoAction()))
            {
                zone.SetColorsToFirstAction(acColor, dcColor);
            }
            IsModified = true;
        }

        private GalraLixCapableDevice findDevice(string model)
        {
            return devices == null ? null : devices.AllDevices.FirstOrDefault(device => device.Model == model);
        }

        private static void addFirstAction(Zone zone)
        {
            if (zone.Actions.Count == 0)
            {
                zone.Actions.Add(new Action(0, ActionEnum.Color, DEFAULT_ZONE_COLOR, DEFAULT_ZONE_COLOR, 0, DurationEnum.Normal));
            }
        }

        private void watchZones()
        {
            if (data != null)
            {
                foreach (Visualization visualization in data.Visualizations)
                {
                    watch(visualization);
                }
            }
        }

        private void watch(Visualization visualization)
        {
            visualization.Zones.DataModified -= zonesDataModified;
            visualization.Zones.DataModified += zonesDataModified;
        }

        private void zonesDataModified(bool value)
        {
            IsModified = true;
        }
    }
}
