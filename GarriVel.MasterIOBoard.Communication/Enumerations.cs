namespace GarriVel.MasterIOBoard.Communication
{
    public enum DeviceStatus
    {
        CONNECTED,
        INITIALIZATION_FAILED
    }

    /// <summary>
    /// The stored visualizations of the board: power-on, battery and standby.
    /// </summary>
    public enum DataID
    {
        POWERON,
        BATTERY
    }

    public enum ResetModifiers
    {
    }

    public enum DimLigthsMode
    {
        BATTERY,
        LIGTHS_ALWAYS
    }

    /// <summary>
    /// Ordered: the lowest value marks the main device.
    /// </summary>
    public enum DeviceType
    {
        CyberelX51
    }
}
