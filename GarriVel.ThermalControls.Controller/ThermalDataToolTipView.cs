using System.Collections.ObjectModel;
using System.ComponentModel;
using GarriVel.ThermalControls.Controller.Classes;

namespace GarriVel.ThermalControls.Controller {
    /// <summary>
    /// Raises PropertyChanged so bound WPF tooltips update when readings or visibility flags
    /// change.
    /// </summary>
    public interface ThermalDataToolTipView : INotifyPropertyChanged {
        ObservableCollection<ThermalDataToolTip> Sensors { get; set; }
        ObservableCollection<ThermalDataToolTip> Fans { get; set; }
        bool IsSensorsVisible { get; set; }
        bool IsFansVisible { get; set; }
        bool IsDefaultToolTipVisible { get; set; }
        /// <summary>
        /// A true flag shows the default tooltip title after the refresh, as no readings do.
        /// </summary>
        void Refresh(bool showDefaultToolTipTitle);
    }

}
