namespace GarriVel.CC_PlugIn
{
    /// <summary>
    /// The plug-in a Command Center control belongs to (the host hands it to the control it shows).
    /// </summary>
    public interface ICommandCenterPlugIn
    {
    }
}
