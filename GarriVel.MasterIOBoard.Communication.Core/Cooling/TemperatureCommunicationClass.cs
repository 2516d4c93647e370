using System.Collections.Generic;
using System.Linq;
using GarriVel.MasterIOBoard.Communication.Cooling;
using ThermalBoard;

namespace GarriVel.MasterIOBoard.Communication.Core
{
    /// <summary>
    /// Reaches the board's cooling side; readings are invalid while the board does not answer.
    /// </summary>
    public class TemperatureCommunicationClass : ITemperatureCommunication
    {
        public TemperatureCommunicationClass()
        {
            QueryIntstalledSensor();
            QuerySmartDevice();
        }

        public bool Connected
        {
            get { return CoolingBoard.Open(); }
        }

        public CommunicationErrors Error
        {
            get { return Connected ? CommunicationErrors.NO_ERROR : CommunicationErrors.ERROR_NO_COMMUNICATION; }
        }

        public bool EnableInstalledSensorStatus => true;
        public bool EnablePumpStatus => true;
        public List<SensorID> InstalledSensors { get; private set; }
        public List<FanID> InstalledFans { get; private set; }
        public List<FanID> WritableFans { get; private set; }

        public void SendMasterControlError(int code)
        {
            CoolingBoard.WriteControlSensor(code);
        }

        public void QueryIntstalledSensor()
        {
            InstalledSensors = channels<SensorID>(CoolingBoard.InstalledSensors);
        }

        public void QuerySmartDevice()
        {
            InstalledFans = channels<FanID>(CoolingBoard.InstalledFans);
            WritableFans = channels<FanID>(CoolingBoard.WritableFans);
        }

        public void SetFan(FanID fan, bool manual, int percentage)
        {
            if (Connected && InstalledFans.Contains(fan))
                CoolingBoard.WriteFan((int)fan, manual, percentage);
        }

        public ThermalElement ReadFan(FanID fan)
        {
            if (!Connected || !InstalledFans.Contains(fan))
                return new FanElement(0, 0, false);
            return new FanElement(CoolingBoard.ReadRpm((int)fan), CoolingBoard.ReadDuty((int)fan), true);
        }

        public ThermalElement ReadSensor(SensorID sensor)
        {
            if (!Connected || !InstalledSensors.Contains(sensor))
                return new ThermalElement(0, false);
            return new ThermalElement(CoolingBoard.ReadTemperature((int)sensor), true);
        }

        public void SetVents(bool open)
        {
            if (Connected)
                CoolingBoard.WriteVents(open);
        }

        private static List<T> channels<T>(int mask)
        {
            return System.Enum.GetValues(typeof(T)).Cast<T>().Where(c => (mask & (1 << (int)(object)c)) != 0).ToList();
        }
    }
}
