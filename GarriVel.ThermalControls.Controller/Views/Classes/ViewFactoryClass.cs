/*
 * Lazily creates one shared instance of each control and wires a presenter to it using the
 * dependencies supplied on the first call. Later calls return the same control and ignore their
 * arguments. The tooltip presenter is initialised here, but the selection presenter's Init is left
 * for another caller.
 */
using GarriVel.ThermalControls.Controller.Presenters;
using GarriVel.ThermalControls.Tools.Classes;

namespace GarriVel.ThermalControls.Controller.Views.Classes {

    public class ViewFactoryClass {

        private static ThermalDataSelectionControl thermalDataSelectionView;
        private static ThermalDataToolTipControl thermalDataToolTipView;
        

        //Controller-View-Presenter
        public static ThermalDataSelectionControl ThermalDataSelectionView {
            // Returns null until NewThermalDataSelectionView has run once.
            get { return thermalDataSelectionView; }
        }

        public static ThermalDataSelectionControl NewThermalDataSelectionView(ProfileManager profileManager, SettingsRegistryDataReader settingsReader) {
            // The check makes the first caller's profile manager and settings reader permanent for
            // this control.
            if (thermalDataSelectionView == null) {
                thermalDataSelectionView = new ThermalDataSelectionControl();
                thermalDataSelectionView.Presenter = new ThermalDataSelectionPresenter() {View = thermalDataSelectionView, ProfileManager = profileManager, SettingsReader = settingsReader};
            }
            return thermalDataSelectionView;
        }

        public static ThermalDataToolTipControl NewThermalToolTipView(ProfileManager profileManager) {
            if (thermalDataToolTipView == null) {
                thermalDataToolTipView = new ThermalDataToolTipControl();
                ThermalDataToolTipPresenter thermalDataToolTipPresenter = new ThermalDataToolTipPresenter() {View = thermalDataToolTipView, ProfileManager = profileManager};
                thermalDataToolTipView.Presenter = thermalDataToolTipPresenter;
                // Init runs once, straight after wiring, so both tooltip groups start hidden.
                thermalDataToolTipPresenter.Init();
            }
            return thermalDataToolTipView;
        }
    }
}
