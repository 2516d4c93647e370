namespace GarriVel.GalraLix.ModelResources
{
    /// <summary>
    /// Device models the editor knows by name (the device's Model string). Unknown marks an
    /// unsupported device, Default stands in when no device is selected.
    /// </summary>
    public enum DeviceModels
    {
        Unknown = 0,
        Default = 1,
        Andromeda = 2
    }
}
