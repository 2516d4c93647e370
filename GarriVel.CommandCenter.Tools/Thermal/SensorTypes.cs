namespace GarriVel.CommandCenter.Tools.Enumerations
{
    /// <summary>
    /// The sensor the Master IO board controls its fans by.
    /// </summary>
    public enum SensorTypes
    {
        Master,
        PRTD,
        NTC,
        AlienTherm
    }
}
