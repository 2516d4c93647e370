/*
 * Holds the product id string that GalraLixCapableDeviceClass reports as ProductId.
 */
namespace GarriVel.GalraLix.Communication.Andromeda.Classes
{
    public class DeviceSettings
    {
        public const string ProductId = "CyberelX51";
    }
}
