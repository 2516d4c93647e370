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
        /// The flag decides whether the default tooltip title is shown after the refresh.
        /// </summary>
        void Refresh(bool showDefaultToolTipTitle);
    }

}
