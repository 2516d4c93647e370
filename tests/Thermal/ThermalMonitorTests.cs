using System;
using System.IO;
using System.Threading;
using GarriVel.MasterIOBoard.Communication;
using GarriVel.MasterIOBoard.Communication.Core;
using GarriVel.ThermalControls.Domain.Classes;
using ThermalBoard;
using Xunit;

namespace GalraLix.Tests.Thermal
{
    public class ThermalMonitorTests
    {
        [Fact]
        public void TheMonitorReportsBoardReadingsAtItsIntervalUntilStopped()
        {
            string board = Path.GetTempFileName();
            File.Delete(board);
            Environment.SetEnvironmentVariable("GARRIVEL_THERMAL_BOARD", board);
            var holder = new ThermalMonitorHolderClass();
            var other = new ThermalMonitorHolderClass();
            int updates = 0;
            var stopped = new ManualResetEventSlim();
            // Stopped from the poll thread at the second update, so no poll is in flight when it stops.
            EventHandler counted = (s, e) =>
            {
                if (Interlocked.Increment(ref updates) == 2)
                {
                    holder.StopMonitor();
                    stopped.Set();
                }
            };
            try
            {
                CoolingBoard.WriteFan((int)FanID.CPU_FAN, true, 80);
                Assert.Equal(1920, holder.GetFanRPM(FanID.CPU_FAN).GetValue());
                double warm = holder.GetSensorTemperature(SensorID.CPU).GetValue();
                CoolingBoard.WriteFan((int)FanID.CPU_FAN, true, 20);

                other.MonitorUpdated += counted;
                holder.InitMonitor(50);
                Assert.True(stopped.Wait(10000));
                var fan = (FanElement)other.GetFanRPM(FanID.CPU_FAN);
                Thread.Sleep(300);

                Assert.Equal(480, fan.GetValue());
                Assert.Equal(20, fan.GetPercentage());
                Assert.True(holder.GetSensorTemperature(SensorID.CPU).GetValue() > warm);
                Assert.Equal(2, updates);
            }
            finally
            {
                other.MonitorUpdated -= counted;
                holder.StopMonitor();
                holder.RemoveFan(FanID.CPU_FAN);
                holder.RemoveSensor(SensorID.CPU);
                Environment.SetEnvironmentVariable("GARRIVEL_THERMAL_BOARD", null);
                File.Delete(board);
            }
        }
    }
}
