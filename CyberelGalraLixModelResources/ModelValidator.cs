using System;

namespace GarriVel.GalraLix.ModelResources
{
    /// <summary>
    /// Tells whether a device model has editor resources (zones, thumbnails).
    /// </summary>
    public static class ModelValidator
    {
        public static bool IsSupported(string model)
        {
            DeviceModels value;
            return !string.IsNullOrEmpty(model)
                && Enum.TryParse(model, true, out value)
                && Enum.IsDefined(typeof(DeviceModels), value)
                && value != DeviceModels.Unknown
                && value != DeviceModels.Default;
        }
    }
}
