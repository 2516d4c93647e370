/*
 * Holds one tooltip row: a display name, its formatted value and a highlight flag.
 */
namespace GarriVel.ThermalControls.Controller.Classes {

    public class ThermalDataToolTip {

        public string Text { get; set; }
        public string Value { get; set; }
        public bool IsHighlighted { get; set; }
    }
}
