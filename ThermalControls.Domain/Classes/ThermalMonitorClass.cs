using System;
using System.Collections.Generic;
using System.Threading;
using GarriVel.MasterIOBoard.Communication;
using GarriVel.MasterIOBoard.Communication.Cooling;
using GarriVel.MasterIOBoard.Communication.Core;

namespace GarriVel.ThermalControls.Domain.Classes
{
    /// <summary>
    /// Polls the board for the fans and sensors asked for, one poll each interval, and raises Updated after
    /// each. Hosted by the Command Center remoting service as ThermalMonitor_SERVER; lives as long as its host.
    /// </summary>
    public class ThermalMonitorClass : MarshalByRefObject
    {
        private readonly ITemperatureCommunication communication = new TemperatureCommunicationClass();
        private readonly Dictionary<FanID, ThermalElement> fans = new Dictionary<FanID, ThermalElement>();
        private readonly Dictionary<SensorID, ThermalElement> sensors = new Dictionary<SensorID, ThermalElement>();
        private readonly object sync = new object();
        private Timer timer;
        private bool suspended;

        public event EventHandler Updated;

        public int Interval { get; set; }

        public ThermalMonitorClass()
        {
            Interval = 1000;
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }

        /// <summary>
        /// Starts polling (again) at the given interval; a suspended monitor keeps waiting for Resume.
        /// </summary>
        public void Start(int interval)
        {
            lock (sync)
            {
                Interval = interval;
                if (timer == null)
                    timer = new Timer(poll, null, Interval, Timeout.Infinite);
            }
        }

        public void Stop()
        {
            lock (sync)
            {
                if (timer != null)
                    timer.Dispose();
                timer = null;
            }
        }

        public void Suspend()
        {
            suspended = true;
        }

        public void Resume()
        {
            suspended = false;
        }

        public ThermalElement GetFanRPM(FanID fan)
        {
            lock (sync)
            {
                if (!fans.ContainsKey(fan))
                    fans[fan] = communication.ReadFan(fan);
                return fans[fan];
            }
        }

        public ThermalElement GetSensorTemperature(SensorID sensor)
        {
            lock (sync)
            {
                if (!sensors.ContainsKey(sensor))
                    sensors[sensor] = communication.ReadSensor(sensor);
                return sensors[sensor];
            }
        }

        public void RemoveFan(FanID fan)
        {
            lock (sync)
            {
                fans.Remove(fan);
            }
        }

        public void RemoveSensor(SensorID sensor)
        {
            lock (sync)
            {
                sensors.Remove(sensor);
            }
        }

        private void poll(object state)
        {
            if (!suspended)
            {
                lock (sync)
                {
                    foreach (FanID fan in new List<FanID>(fans.Keys))
                        fans[fan] = communication.ReadFan(fan);
                    foreach (SensorID sensor in new List<SensorID>(sensors.Keys))
                        sensors[sensor] = communication.ReadSensor(sensor);
                }
                EventHandler updated = Updated;
                if (updated != null)
                    updated(this, EventArgs.Empty);
            }
            lock (sync)
            {
                if (timer != null)
                    timer.Change(Interval, Timeout.Infinite);
            }
        }
    }
}
