/*
 * Fills the selection view with sensor and fan rows from the active profile. Each row carries a
 * live reading from the monitor holder and is marked selected when its id already has stored
 * thermal data. Refresh then rewrites the readings in place without rebuilding the rows. View,
 * ProfileManager and SettingsReader must be set before Init, and Init must run before Refresh,
 * because Refresh walks the collections that Init assigns to the view. The create and clean calls
 * add or remove the stored entry for one id.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using GarriVel.MasterIOBoard.Communication;
using GarriVel.ThermalControls.ModelResources;
using GarriVel.ThermalControls.App.Helpers;
using GarriVel.ThermalControls.Controller.Classes;
using GarriVel.ThermalControls.Domain;
using GarriVel.ThermalControls.Domain.Classes;
using GarriVel.ThermalControls.Tools.Classes;

namespace GarriVel.ThermalControls.Controller.Presenters {

    public class ThermalDataSelectionPresenter {

        /// <summary>
        /// This is the single source of live temperatures and fan speeds for both building and
        /// refreshing the rows.
        /// </summary>
        private readonly ThermalMonitorHolder thermalMonitorHolder = ObjectFactory.NewThermalMonitorHolder();

        /// <summary>
        /// Set after the first Init so that later calls keep the view's existing collections and
        /// their selection state.
        /// </summary>
        private bool initialized;

        public ThermalDataSelectionView View { get; set; }      
        public ProfileManager ProfileManager { get; set; }    
        public SettingsRegistryDataReader SettingsReader { get; set; }



        public void Init() {
            if (initialized == false) {
                initSensorFanInformation();
            }
            initialized = true;
        }


        public void Refresh() {
            //Registry reader for Celsius or Fahrenheit.
            MeasurementUnit thermalValueMeasurement = getMeasurementUnit();

            // The rows are updated rather than replaced, so IsSelected survives a refresh. Parse
            // succeeds because each ID was produced by SensorID.ToString() in
            // initSensorFanInformation. An invalid reading leaves the previous value shown.
            foreach (ThermalDataExtended thermalDataExtended in View.Sensors) {
                SensorID sensorID = (SensorID)System.Enum.Parse(typeof(SensorID), thermalDataExtended.ID);
                ThermalElement thermalElement = thermalMonitorHolder.GetSensorTemperature(sensorID);
                if (thermalElement.IsValid) {
                    thermalDataExtended.ThermalValue.MeasurementUnit = thermalValueMeasurement;
                    thermalDataExtended.ThermalValue.Value = thermalElement.GetValue().ToString();
                }
            }

            // Fan rows keep their RPM unit, and only the number is replaced.
            foreach (ThermalDataExtended thermalDataExtended in View.Fans) {
                FanID fanID = (FanID)System.Enum.Parse(typeof(FanID), thermalDataExtended.ID);
                ThermalElement thermalElement = thermalMonitorHolder.GetFanRPM(fanID);
                if (thermalElement.IsValid) {
                    thermalDataExtended.ThermalValue.Value = thermalElement.GetValue().ToString();
                }
            }
        }

        public void CreateSensorFanRegistryEntry(string id) {
            ThermalDataCreator thermalDataCreator = new ThermalDataCreator();
            // Any exception from the creator is swallowed, so callers get no signal when creation
            // fails.
            try {
                thermalDataCreator.Create(id);
            }
            catch (Exception) {
            }
        }

        public void CleanSensorFanRegistryEntry(string id) {
            ThermalDataCleaner thermalDataCleaner = new ThermalDataCleaner();
            // Any exception from the cleaner is swallowed in the same way as in
            // CreateSensorFanRegistryEntry.
            try {
                thermalDataCleaner.Clean(id);
            }
            catch (Exception) {
            }
        }

        /// <summary>
        /// Sensors or fans with an invalid reading at build time are left out entirely, and a later
        /// Refresh will not add them.
        /// </summary>
        private void initSensorFanInformation() {
            ObservableCollection<ThermalDataExtended> thermalSensorDataExtendedCollection = new ObservableCollection<ThermalDataExtended>();
            ObservableCollection<ThermalDataExtended> thermalFanDataExtendedCollection = new ObservableCollection<ThermalDataExtended>();

            Dictionary<string, ThermalData> thermalDataDictionary = new ThermalDataReader().Read();

            foreach (SensorID sensorID in ProfileManager.ActiveProfile.Sensors) {
                ThermalElement thermalElement = thermalMonitorHolder.GetSensorTemperature(sensorID);
                if (thermalElement.IsValid) {
                    // The unit setting is read again for every sensor row, because
                    // getMeasurementUnit is called inside the loop.
                    thermalSensorDataExtendedCollection.Add(new ThermalDataExtended(sensorID.ToString(), ThermalType.Sensor) {IsSelected = thermalDataDictionary.ContainsKey(sensorID.ToString()), ThermalValue = new ThermalValueClass() {MeasurementUnit = getMeasurementUnit(), Value = thermalElement.GetValue().ToString()}});
                }
            }

            foreach (FanData fanData in ProfileManager.ActiveProfile.Fans) {
                ThermalElement thermalElement = thermalMonitorHolder.GetFanRPM(fanData.FanID);
                if (thermalElement.IsValid) {
                    thermalFanDataExtendedCollection.Add(new ThermalDataExtended(fanData.FanID.ToString(), ThermalType.Sensor) {IsSelected = thermalDataDictionary.ContainsKey(fanData.FanID.ToString()), ThermalValue = new ThermalValueClass() {MeasurementUnit = MeasurementUnit.RPM, Value = thermalElement.GetValue().ToString()}});
                }
            }

            // The collections are assigned only after both lists are complete, so the view
            // receives finished lists.
            View.Sensors = thermalSensorDataExtendedCollection;
            View.Fans = thermalFanDataExtendedCollection;
        }


        //Registry reader for Celsius or Fahrenheit.
        private MeasurementUnit getMeasurementUnit() {
            // A true setting gives Celsius, and a false one gives Fahrenheit.
            return SettingsReader.Read().TemperatureInCelsius == false ? MeasurementUnit.Fahrenheit : MeasurementUnit.Celsius;
        }
    }
}
