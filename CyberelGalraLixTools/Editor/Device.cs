using System.Collections.ObjectModel;
using System.Linq;
using GarriVel.MasterIOBoard.Communication;

namespace GarriVel.GalraLix.Tools
{
    /// <summary>
    /// A lights device as the editor lists it: a device found now or one the theme has
    /// visualizations for (DeviceID: its number in the theme), with its presence flags. The
    /// thumbnail is the views' image (a BitmapImage), held as object so the theme layer loads
    /// without WPF.
    /// </summary>
    public class Device
    {
        public string Description { get; private set; }
        public DeviceType DeviceTypeID { get; private set; }
        public string ProductId { get; private set; }
        public string Model { get; private set; }
        public string FirmwareVersion { get; private set; }
        public int DeviceID { get; set; }
        public object Thumbnail { get; set; }
        public DevicesPresenceStatus PresenceStatus { get; set; }

        public Device(string description, DeviceType deviceType, string productId, string model, string firmwareVersion, int deviceID, object thumbnail, DevicesPresenceStatus presenceStatus)
        {
            Description = description;
            DeviceTypeID = deviceType;
            ProductId = productId;
            Model = model;
            FirmwareVersion = firmwareVersion;
            DeviceID = deviceID;
            Thumbnail = thumbnail;
            PresenceStatus = presenceStatus;
        }

        /// <summary>The device list shows a device by its description.</summary>
        public override string ToString()
        {
            return Description;
        }
    }

    /// <summary>
    /// A list of devices, found by model, with the one being edited.
    /// </summary>
    public class Devices : ObservableCollection<Device>
    {
        public Device CurrentDevice { get; set; }

        public Device this[string model]
        {
            get { return this.FirstOrDefault(device => device.Model == model); }
        }
    }
}
