/*
 * Wraps a devices control: it holds a device list sorted by device type, tracks presence flags on
 * each device, and passes selection and sync changes between the control and subscribers. Control
 * events go through the hook handlers into onDeviceSelectedChanged and onSyncChanged, which raise
 * the presenter's own events. SetData has to run before the CurrentDevice getter,
 * SetDeviceAsPresentInTheme, GetDominantDevicePresentInTheme or IsDevicePresentIn, because all of
 * these read DeviceList without a null check. The control's visibility is worked out again each
 * time devices are loaded or added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarriVel.MasterIOBoard.Communication;
using GarriVel.GalraLix.ModelResources;
using GarriVel.GalraLix.Tools;
using System.Windows;

namespace GarriVel.GalraLix.Editor.Classes.Presenters
{
    public class DevicesPresenterClass : DevicesPresenter
    {
        private readonly Editor.Controls.DevicesControl control;
        private WorkingMode mode;

        public Devices DeviceList { get; private set; }

        public string CurrentDevice
        {
            get
            {
                // With nothing selected, the name of DeviceModels.Default stands in for a model.
                if (DeviceList.CurrentDevice == null)
                    return DeviceModels.Default.ToString();

                return DeviceList.CurrentDevice.Model;
            }
            set
            {
                if (DeviceList != null)
                {
                    // Looks up the device by its model string, then moves the control to that
                    // device's index so the view matches the stored selection.
                    var selectedDevice = DeviceList[value];
                    DeviceList.CurrentDevice = selectedDevice;
                    control.SelectDeviceIndex(DeviceList.IndexOf(selectedDevice));
                }
            }
        }

        public bool Sync
        {
            get
            {
                return control.Sync;
            }
            set
            {
                // Returning early when the value is unchanged stops SyncChanged from firing
                // without a real change.
                if (this.Sync == value)
                    return;

                control.Sync = value;
                onSyncChanged();
            }
        }

        public WorkingMode Mode
        {
            get { return mode; }
            set
            {
                // Only Lighting mode shows the sync box, and Sync always ends up false after a
                // mode change. Because of the guard in Sync, the second false assignment does not
                // raise SyncChanged again.
                if (mode == value)
                    return;
               
                mode = value;

                switch(mode)
                {
                    case WorkingMode.GalraLix:
                        control.viewboxSync.Visibility = Visibility.Collapsed;
                        break;
                    case WorkingMode.Lighting:
                        control.viewboxSync.Visibility = Visibility.Visible;
                        this.Sync = false;
                        break;
                    default:
                        control.viewboxSync.Visibility = Visibility.Collapsed;
                        break;
                }

                this.Sync = false;
            }
        }

        public bool IsEnabled
        {
            get { return control.IsEnabled; }
            set { control.IsEnabled = value; }
        }

        #region Events

        public event DeviceSelectedChangedEventHandler DeviceSelectedChanged;

        public event SyncChangedEventHandler SyncChanged;

        #endregion

        public DevicesPresenterClass(Editor.Controls.DevicesControl devicesControl)
        {
            control = devicesControl;
            control.DeviceSelectedChanged += control_DeviceSelectedChanged;
            control.SyncChanged += control_SyncChanged;
        }

        public void SetLabel(string text)
        {
            control.SetLabel(text);
        }

        public void SetData(Devices devs)
        {
            // OrderBy is a stable sort, so devices with the same DeviceTypeID keep the order they
            // had in devs.
            IOrderedEnumerable<Device> devicesSorted = devs.OrderBy(device => device.DeviceTypeID);

            DeviceList = new Devices();
            devicesSorted.ToList().ForEach(DeviceList.Add);
            control.SetData(DeviceList);

            setControlVisibility();
        }

        public void SetDeviceAsPresentInTheme(Device device)
        {
            // Matching is by model. For a device already in the list, the flag is OR'ed in so that
            // Connected or other flags it has are kept.
            var existingDevice = DeviceList.FirstOrDefault(x => x.Model == device.Model);
            if (existingDevice != null)
            {
                existingDevice.PresenceStatus |= DevicesPresenceStatus.PresentInTheme;
            }
            else
            {
                // A device known only from the theme gets only the PresentInTheme flag, never
                // Connected. That keeps it out of the first pick in
                // GetDominantDevicePresentInTheme.
                device.Thumbnail = ThumbReader.GetThumbImage(device.Model);
                device.PresenceStatus = DevicesPresenceStatus.PresentInTheme;
                DeviceList.Add(device);
            }

            setControlVisibility();
        }

        public string GetDominantDevicePresentInTheme()
        {
            if (DeviceList.Count == 0) return DeviceModels.Default.ToString();

            // The first choice is among devices that are both in the theme and connected. The
            // lowest DeviceTypeID wins, and ties go to the earliest in list order. For example,
            // qualifying devices with type IDs 3 and 1 give the model of the type 1 device.
            IEnumerable<Device> selectedDeviceList = DeviceList.Where(x => (x.PresenceStatus & DevicesPresenceStatus.PresentInTheme) > 0
                                                                                  & (x.PresenceStatus & DevicesPresenceStatus.Connected) > 0);
            if (selectedDeviceList.Count() > 0)
            {
                DeviceType mainDeviceType = selectedDeviceList.Min(x => x.DeviceTypeID);
                var selectedDevice = selectedDeviceList.FirstOrDefault(x => x.DeviceTypeID == mainDeviceType);

                return selectedDevice.Model;
            }

            // If no device qualifies, the lowest DeviceTypeID across the whole list is used,
            // whatever its flags. The Min value comes from a list element, so this lookup finds a
            // device.
            DeviceType minDeviceType = DeviceList.Min(x => x.DeviceTypeID);
            var fallbackDevice = DeviceList.FirstOrDefault(x => x.DeviceTypeID == minDeviceType);
            if (fallbackDevice != null)
                return fallbackDevice.Model;

            return DeviceModels.Default.ToString();
        }

        public bool IsDevicePresentIn(string deviceModel, DevicesPresenceStatus presenceStatus)
        {
            var selectedDevice = DeviceList.FirstOrDefault(device => device.Model == deviceModel);
            if (selectedDevice == null)
                return false;

            // Returns true if any of the requested flags is set, so a combined mask means "any of
            // these". An unknown model returns false.
            return (selectedDevice.PresenceStatus & presenceStatus) != DevicesPresenceStatus.None;
        }

        private void setControlVisibility()
        {
            // Shown only when there are two or more devices. Hidden keeps the control's layout
            // space, where Collapsed would not.
            control.Visibility = DeviceList.Count > 1 ? Visibility.Visible : Visibility.Hidden;
        }

        private void onDeviceSelectedChanged(Device device)
        {
            // With no subscriber, CurrentDevice is not updated either. A null device is ignored.
            if (DeviceSelectedChanged == null || device == null) return;

            DeviceList.CurrentDevice = device;
            DeviceSelectedChanged(device);
        }

        private void onSyncChanged()
        {
            if (SyncChanged != null) SyncChanged(this.Sync);
        }

        #region Hooks into the control

        private void control_DeviceSelectedChanged(Device device)
        {
            this.onDeviceSelectedChanged(device);
        }

        /// <summary>
        /// The control's argument is ignored, and the raised value is read back through Sync from
        /// the control.
        /// </summary>
        private void control_SyncChanged(bool sync)
        {
            this.onSyncChanged();
        }

        #endregion
    }
}
