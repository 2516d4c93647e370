/*
 * Switches a temperature board's control between sensors through an ITemperatureCommunication.
 * ChangeSensor sends a numeric code for each known sensor type and then asks the board for a
 * follow-up status query. Failures are stored in AppData.LastErrorMasterBoardStatus rather than
 * thrown. Each query runs only when the communication's matching status flag is enabled.
 */
using System;
using GarriVel.MasterIOBoard.Communication.Cooling;
using GarriVel.CommandCenter.Tools.Enumerations;
using GarriVel.MasterIOBoard.Communication.Core;

namespace GarriVel.ThermalControls.Controller
{
    public class BoardSwitchingEngine
    {
        #region fields
        /// <summary>
        /// May be null, and every method checks for that before use.
        /// </summary>
        private ITemperatureCommunication tempCommunication;
        #endregion
        
        /// <summary>
        /// A null communication is accepted. ChangeSensor then returns false without recording
        /// any error.
        /// </summary>
        public BoardSwitchingEngine(ITemperatureCommunication tempCommunication)
        {
            this.tempCommunication = tempCommunication;
        }

        /// <summary>
        /// Switch the board's control to the given sensor
        /// </summary>
        /// <param name="sensorType">The sensor to switch to</param>
        /// <returns>true if successful</returns>
        public bool ChangeSensor(SensorTypes sensorType)
        {
            if (this.tempCommunication == null)
                return false;

            // try the communication action
            System.Diagnostics.Trace.WriteLine(Enum.GetName(typeof(SensorTypes), sensorType));
            // When the communication is not connected, no code is sent and ERROR_NO_COMMUNICATION
            // is recorded.
            if (this.tempCommunication.Connected == true)
            {
                // Codes are Master 0, PRTD 1, NTC 2 and AlienTherm 3. Master follows with the
                // installed-sensor query, and the other three with the smart-device query.
                switch (sensorType)
                {
                    case SensorTypes.Master:
                        this.tempCommunication.SendMasterControlError(0);
                        this.queryInstalledSensor();
                        return true;
                    case SensorTypes.PRTD:
                        this.tempCommunication.SendMasterControlError(1);
                        this.querySmartDevice();
                        return true;
                    case SensorTypes.NTC:
                        this.tempCommunication.SendMasterControlError(2);
                        this.querySmartDevice();
                        return true;
                    case SensorTypes.AlienTherm:
                        this.tempCommunication.SendMasterControlError(3);
                        this.querySmartDevice();
                        return true;
                    // Any other SensorTypes value sends nothing, and the communication's current
                    // Error decides what is recorded.
                    default:
                        // Any other error is copied as is. ERROR_CONNECTED_SENSORS_ON and
                        // ERROR_NO_FIRMWARE both end up recorded as ERROR_CONNECTED_SENSORS_ON,
                        // but only ERROR_CONNECTED_SENSORS_ON also triggers the installed-sensor
                        // query.
                        if (this.tempCommunication.Error != CommunicationErrors.ERROR_CONNECTED_SENSORS_ON && this.tempCommunication.Error != CommunicationErrors.ERROR_NO_FIRMWARE)
                        {
                            AppData.LastErrorMasterBoardStatus = this.tempCommunication.Error;                          
                        }
                        else
                        {
                            if (this.tempCommunication.Error == CommunicationErrors.ERROR_CONNECTED_SENSORS_ON)
                            {
                                this.queryInstalledSensor();
                            }
                            AppData.LastErrorMasterBoardStatus = CommunicationErrors.ERROR_CONNECTED_SENSORS_ON;                            
                        }
                        return false;
                }
            }
            else
            {
                AppData.LastErrorMasterBoardStatus = CommunicationErrors.ERROR_NO_COMMUNICATION;
                return false;
            }
        }

        /// <summary>
        /// Query MasterIOBoard's Sensor
        /// </summary>
        private void queryInstalledSensor()
        {
            // When the flag is off the query is skipped silently, and ChangeSensor still returns
            // true.
            if (this.tempCommunication != null && this.tempCommunication.EnableInstalledSensorStatus == true)
            {
                this.tempCommunication.QueryIntstalledSensor();
            }
        }

        /// <summary>
        /// Query MasterIOBoard's Smart  Devices
        /// </summary>
        private void querySmartDevice()
        {
            if (this.tempCommunication != null && this.tempCommunication.EnablePumpStatus == true)
            {
                this.tempCommunication.QuerySmartDevice();
            }
        }
    }
}
