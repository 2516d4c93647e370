using System;
using System.ComponentModel;
using GarriVel.MasterIOBoard.Communication;

namespace GarriVel.ThermalControls.Domain
{
    public enum ThermalType
    {
        NotDefined,
        Sensor,
        Fan
    }

    public enum MeasurementUnit
    {
        Celsius,
        Fahrenheit,
        Rpm,
        RPM = Rpm
    }

    /// <summary>
    /// A reading as shown: its text and unit; raises PropertyChanged when either changes.
    /// </summary>
    public interface ThermalValue : INotifyPropertyChanged
    {
        string Value { get; set; }
        MeasurementUnit MeasurementUnit { get; set; }
    }

    /// <summary>
    /// What a gadget shows for a sensor or a read-only fan.
    /// </summary>
    public interface ThermalStatusInformation
    {
        string ID { get; }
        ThermalType Type { get; }
        ThermalValue ThermalValue { get; }
    }

    /// <summary>
    /// What a gadget shows for a fan the profile writes: its reading, duty and speed mode.
    /// </summary>
    public interface ThermalControlInformation : INotifyPropertyChanged
    {
        string ID { get; }
        ThermalValue ThermalValue { get; }
        int Percentage { get; set; }
        Profiles.Classes.Enums.FanSpeedMode FanSpeedMode { get; set; }
    }

    /// <summary>
    /// One view on the process's single thermal monitor: every holder shares its polling and readings.
    /// </summary>
    public interface ThermalMonitorHolder
    {
        /// <summary>
        /// Raised on the polling thread after each poll.
        /// </summary>
        event EventHandler MonitorUpdated;

        /// <summary>
        /// Milliseconds between polls; a change applies from the next poll.
        /// </summary>
        int PollingInterval { get; set; }

        void InitMonitor(int interval);
        void StopMonitor();
        void SuspendMonitoring();
        void ResumeMonitoring();

        /// <summary>
        /// The last polled reading; a fan or sensor not yet monitored is read now and polled from then on.
        /// </summary>
        ThermalElement GetFanRPM(FanID fan);
        ThermalElement GetSensorTemperature(SensorID sensor);
        void RemoveFan(FanID fan);
        void RemoveSensor(SensorID sensor);
    }

    /// <summary>
    /// The controller's own access to the board.
    /// </summary>
    public interface CommunicationService : IDisposable
    {
        void CloseVents();
    }
}
