namespace GarriVel.MasterIOBoard.Communication
{
    /// <summary>
    /// Fan channels of the Master IO board, by channel number; names holding "_PUMP" are pumps.
    /// </summary>
    public enum FanID
    {
        CPU_FAN = 0,
        CPU_PUMP = 1,
        GPU_FAN = 2,
        TOP_FAN = 3,
        FRONT_FAN = 4,
        GPU2_FAN = 5
    }

    /// <summary>
    /// Temperature sensors of the Master IO board, by sensor number.
    /// </summary>
    public enum SensorID
    {
        CPU = 0,
        GPU = 1,
        CHASSIS = 2,
        HDD = 3,
        GPU2 = 4
    }
}
