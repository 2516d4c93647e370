/*
 * Builds the tooltip's sensor and fan rows from scratch on every Refresh. It starts from the
 * stored thermal data entries and keeps only ids that parse to a known sensor or fan, belong to
 * the active profile and have a valid reading. Init hides both groups until the first Refresh, and
 * Refresh then derives each group's visibility, plus a fallback default tooltip, from the row
 * counts.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using GarriVel.MasterIOBoard.Communication;
using GarriVel.ThermalControls.App.Helpers;
using GarriVel.ThermalControls.Controller.Classes;
using GarriVel.ThermalControls.Domain;
using GarriVel.ThermalControls.Domain.Classes;
using GarriVel.ThermalControls.Tools.Classes;

namespace GarriVel.ThermalControls.Controller.Presenters {

    public class ThermalDataToolTipPresenter {

        private readonly ThermalMonitorHolder thermalMonitorHolder = ObjectFactory.NewThermalMonitorHolder();

        public ThermalDataToolTipView View { get; set; }      
        public ProfileManager ProfileManager { get; set; }    


        public void Init() {
            // IsDefaultToolTipVisible is not set here; it is assigned only by Refresh.
            View.IsSensorsVisible = false;
            View.IsFansVisible = false;
        }


        public void Refresh() {
            buildSensorFanInformation();
        }

        private void buildSensorFanInformation() {
            Dictionary<string, ThermalData> thermalDataDictionary = new ThermalDataReader().Read();
                    
            ObservableCollection<ThermalDataToolTip> thermalSensorDataToolTipCollection = new ObservableCollection<ThermalDataToolTip>();
            ObservableCollection<ThermalDataToolTip> thermalFanDataToolTipCollection = new ObservableCollection<ThermalDataToolTip>();

            // Rows appear in the dictionary's enumeration order, and entries of any other thermal
            // type are ignored.
            foreach (KeyValuePair<string, ThermalData> pair in thermalDataDictionary) {
                switch (pair.Value.Type) {

                    case(ThermalType.Sensor) : {
                        SensorID sensorID;
                        // The match is case-sensitive, so a key that differs from the enum name
                        // only in case is silently skipped.
                        if (System.Enum.TryParse(pair.Key, false, out sensorID)) {
                            if (ProfileManager.ActiveProfile.Sensors.Contains(sensorID)) {
                                ThermalElement thermalElement = thermalMonitorHolder.GetSensorTemperature(sensorID);
                                if (thermalElement.IsValid) {
                                    thermalSensorDataToolTipCollection.Add(new ThermalDataToolTip() {Text = ThermalHelper.ThermalNameResourceString(pair.Key), Value = ThermalHelper.ThermalValueFormattedText(thermalElement.GetValue().ToString(), getMeasurementUnit())});
                                }
                            }
                        }
                        break;
                    }

                    case (ThermalType.Fan): {
                        FanID fanID;
                        if (System.Enum.TryParse(pair.Key, false, out fanID)) {
                            // Fans are matched by FanID within the profile's fan list.
                            if (ProfileManager.ActiveProfile.Fans.Exists(x => x.FanID == fanID)) {
                                ThermalElement thermalElement = thermalMonitorHolder.GetFanRPM(fanID);
                                if (thermalElement.IsValid) {
                                    double valueAsDouble = thermalElement.GetValue();
                                    thermalFanDataToolTipCollection.Add(new ThermalDataToolTip() { 
                                        Text = ThermalHelper.ThermalNameResourceString(pair.Key), 
                                        Value = pair.Key.ToLower().Contains("_pump") ? ThermalHelper.ThermalValuePumpText(valueAsDouble) : ThermalHelper.ThermalValueFormattedText(valueAsDouble.ToString(), MeasurementUnit.RPM), 
                                        IsHighlighted = (pair.Key.ToLower().Contains("_pump")) && (valueAsDouble <= 0)
                                    });
                                }
                            }
                        }
                        break;
                    }
                }
            } 

            View.Sensors = thermalSensorDataToolTipCollection;
            View.Fans = thermalFanDataToolTipCollection;
            View.IsSensorsVisible = (thermalSensorDataToolTipCollection.Count > 0);
            View.IsFansVisible = (thermalFanDataToolTipCollection.Count > 0);
            // The default tooltip shows only when both lists are empty; for example, one sensor
            // row and no fan rows gives a count of 1, which hides it.
            View.IsDefaultToolTipVisible = ((thermalSensorDataToolTipCollection.Count + thermalFanDataToolTipCollection.Count) <= 0);
        }

        //Registry reader for Celsius or Fahrenheit.
        private MeasurementUnit getMeasurementUnit() {
            // A new settings reader is created on each call, so the unit setting is read once for
            // every sensor row.
            return new SettingsRegistryDataReader().Read().TemperatureInCelsius == false ? MeasurementUnit.Fahrenheit : MeasurementUnit.Celsius;
        }
    }
}
