namespace GarriVel.CommandCenter.Tools.Classes
{
    /// <summary>
    /// The model of the machine a device is built into.
    /// </summary>
    public interface ModelProvider
    {
        string Model { get; }
    }

    public class ModelProviderClass : ModelProvider
    {
        public string Model
        {
            get { return GarriVel.Tools.Classes.ObjectFactory.NewWMIModelReader().Read(); }
        }
    }
}
