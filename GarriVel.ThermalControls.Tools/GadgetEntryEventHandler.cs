using GarriVel.ThermalControls.Tools.Classes;

namespace GarriVel.ThermalControls.Tools
{
    /// <summary>
    /// A gadget entry appeared in or went from the stored gadgets.
    /// </summary>
    public delegate void GadgetEntryEventHandler(GadgetData data);
}
