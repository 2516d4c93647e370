using System;
using GarriVel.MasterIOBoard.Communication;

namespace GarriVel.ThermalControls.Domain.Classes
{
    /// <summary>
    /// Every holder in a process works on the same monitor.
    /// </summary>
    public class ThermalMonitorHolderClass : ThermalMonitorHolder
    {
        private static readonly ThermalMonitorClass monitor = new ThermalMonitorClass();

        public event EventHandler MonitorUpdated
        {
            add { monitor.Updated += value; }
            remove { monitor.Updated -= value; }
        }

        public int PollingInterval
        {
            get { return monitor.Interval; }
            set { monitor.Interval = value; }
        }

        public void InitMonitor(int interval)
        {
            monitor.Start(interval);
        }

        public void StopMonitor()
        {
            monitor.Stop();
        }

        public void SuspendMonitoring()
        {
            monitor.Suspend();
        }

        public void ResumeMonitoring()
        {
            monitor.Resume();
        }

        public ThermalElement GetFanRPM(FanID fan)
        {
            return monitor.GetFanRPM(fan);
        }

        public ThermalElement GetSensorTemperature(SensorID sensor)
        {
            return monitor.GetSensorTemperature(sensor);
        }

        public void RemoveFan(FanID fan)
        {
            monitor.RemoveFan(fan);
        }

        public void RemoveSensor(SensorID sensor)
        {
            monitor.RemoveSensor(sensor);
        }
    }
}
