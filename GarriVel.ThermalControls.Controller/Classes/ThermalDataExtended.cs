using GarriVel.ThermalControls.App.Helpers;
using GarriVel.ThermalControls.Domain;
using GarriVel.ThermalControls.Tools.Classes;

namespace GarriVel.ThermalControls.Controller.Classes
{
    /// <summary>
    /// A row of the quick-view selection: the fan or sensor, whether it is chosen, and its live reading.
    /// </summary>
    public class ThermalDataExtended : ThermalData
    {
        public ThermalDataExtended(string id, ThermalType type)
            : base(id, type)
        {
        }

        public bool IsSelected { get; set; }

        public ThermalValue ThermalValue { get; set; }

        public override string ToString()
        {
            string name = ThermalHelper.ThermalNameResourceString(ID);
            return ThermalValue == null ? name : name + "  " + ThermalHelper.ThermalValueFormattedText(ThermalValue.Value, ThermalValue.MeasurementUnit);
        }
    }
}
