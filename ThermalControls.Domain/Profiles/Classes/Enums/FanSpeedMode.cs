namespace GarriVel.ThermalControls.Domain.Profiles.Classes.Enums
{
    /// <summary>
    /// Automatic: the board regulates the fan by temperature. Manual: the fan runs at the profile's duty.
    /// </summary>
    public enum FanSpeedMode
    {
        Automatic,
        Manual
    }
}
