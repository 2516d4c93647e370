/*
 * Device picker: it holds the device list, the current device and the sync state, and it reports
 * which devices are present in the theme. Events report selection and sync changes.
 */
using GarriVel.GalraLix.Tools;

namespace GarriVel.GalraLix.Editor
{
    public interface DevicesPresenter
    {
        event DeviceSelectedChangedEventHandler DeviceSelectedChanged;
        event SyncChangedEventHandler SyncChanged;

        Devices DeviceList { get; }
        string CurrentDevice { get; set; }
        bool Sync { get; set; }
        WorkingMode Mode { get; set; }
        bool IsEnabled { get; set; }

        void SetLabel(string text);
        void SetData(Devices devs);
        void SetDeviceAsPresentInTheme(Device device);
        string GetDominantDevicePresentInTheme();
        bool IsDevicePresentIn(string deviceModel, DevicesPresenceStatus presenceStatus);
    }
}
