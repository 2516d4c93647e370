using System.Collections.Generic;

namespace GarriVel.MasterIOBoard.Communication.Cooling
{
    public enum CommunicationErrors
    {
        NO_ERROR,
        ERROR_NO_COMMUNICATION,
        ERROR_CONNECTED_SENSORS_ON,
        ERROR_NO_FIRMWARE
    }

    /// <summary>
    /// The cooling side of the Master IO board: fans, pump, temperature sensors and vents.
    /// </summary>
    public interface ITemperatureCommunication
    {
        bool Connected { get; }
        CommunicationErrors Error { get; }
        bool EnableInstalledSensorStatus { get; }
        bool EnablePumpStatus { get; }
        List<SensorID> InstalledSensors { get; }
        List<FanID> InstalledFans { get; }
        List<FanID> WritableFans { get; }

        /// <summary>
        /// Selects the sensor the board controls by: 0 master, 1 PRTD, 2 NTC, 3 AlienTherm.
        /// </summary>
        void SendMasterControlError(int code);
        void QueryIntstalledSensor();
        void QuerySmartDevice();
        void SetFan(FanID fan, bool manual, int percentage);
        ThermalElement ReadFan(FanID fan);
        ThermalElement ReadSensor(SensorID sensor);
        void SetVents(bool open);
    }
}
