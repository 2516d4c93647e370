/*
 * Declares a view that holds sensor and fan entries in observable collections a caller can
 * replace, with a read-only visibility flag and a Refresh call.
 */
using System.Collections.ObjectModel;
using GarriVel.ThermalControls.Controller.Classes;

namespace GarriVel.ThermalControls.Controller {
    public interface ThermalDataSelectionView {
         ObservableCollection<ThermalDataExtended> Sensors { get; set; }
         ObservableCollection<ThermalDataExtended> Fans { get; set; }
         bool IsVisible { get; }
         void Refresh();
    }

}
