/*
 * Provides the lights API as a remotable object that runs the native calls in its own process:
 * every member forwards to one APIOperationsClass built over an in-process BiosSupportAPIClass, so
 * calls go through the wrapper straight to the native library. Connection state, the current power
 * state and the release of the library all live in that operations object. Because it derives from
 * MarshalByRefObject and returns no lease, remote clients hold a proxy to it that does not expire.
 */
using System;
using System.Runtime;
using System.Collections.Generic;
using GarriVel.MasterIOBoard.Communication;
using GarriVel.GalraLix.Communication.Andromeda.Classes;
using GarriVel.GalraLix.Communication.Andromeda.COM;

namespace GarriVel.GalraLix.Communication.Andromeda.Classes
{
    public class APIClass : MarshalByRefObject, LightsAPI, IDisposable
    {
        /// <summary>
        /// Built once per APIClass; the native library is not touched until Status is read or a
        /// command is sent, because the operations object initializes lazily.
        /// </summary>
        private readonly APIOperationsClass apiOperations = new APIOperationsClass(new BiosSupportAPIClass());

        public bool IsConnected 
        { 
            get { return apiOperations.IsConnected; } 
        }

        public DeviceStatus Status
        {
            get { return apiOperations.Status; }
        }

        public bool IsWritingFirmware
        {
            get { return apiOperations.IsWritingFirmware; }
        }

        /// <summary>
        /// Reading Status runs the lazy initialization, so opening the device is the same as asking
        /// for the status.
        /// </summary>
        public DeviceStatus OpenDevice()
        {
            return apiOperations.Status;
        }

        /// <summary>
        /// No reset is sent; the modifier is ignored and only the status is returned.
        /// </summary>
        public DeviceStatus SendResetCommand(ResetModifiers resetModifier)
        {
            return apiOperations.Status;
        }

        public bool SendCommand(byte[] command)
        {
            return apiOperations.SendCommand(command);
        }

        public bool SendCommand(byte[] command, int timeout)
        {
            return apiOperations.SendCommand(command, timeout);
        }

        public bool SendStartCommand(bool overridePowerStatus)
        {
            return apiOperations.SendStartCommand(overridePowerStatus);
        }

        public bool SendTimingCommand(int timing)
        {
            return apiOperations.SendTimingCommand(timing);
        }

        public bool ReadModel(out string response)
        {
            return apiOperations.ReadModel(out response);
        }

        public bool GetFirmwareVersion(out int version)
        {
            return apiOperations.GetFirmwareVersion(out version);
        }

        public bool WriteModel(string modelName)
        {
            return apiOperations.WriteModel(modelName);
        }

        /// <summary>
        /// The power state chosen here is used by later SendCommand calls until WriteFinished.
        /// </summary>
        public bool WriteStart(DataID id)
        {
            return apiOperations.WriteStart(id);
        }

        public bool WriteFinished()
        {
            return apiOperations.WriteFinished();
        }

        public bool ClearVisualization(DataID id)
        {
            return apiOperations.ClearVisualization(id);
        }

        public bool WriteFirmware(string romFile, bool percent)
        {
            return apiOperations.WriteFirmware(romFile, percent);
        }

        public List<uint> ReadLedColorDefaults()
        {
            return apiOperations.ReadLedColorDefaults();
        }


        #region LightsAPI Members


        public DeviceStatus ForceConnection()
        {
            return apiOperations.ForceConnection();
        }

        #endregion

        #region LightsAPI Members


        public void EnteringIntoS3()
        {
            apiOperations.EnteringIntoS3();
        }

        public void ResumingFromS3()
        {
            apiOperations.ResumingFromS3();
        }

        #endregion

        #region LightsAPI Members


        public bool SetDimligths(DimLigthsMode mode, int brightness)
        {
            return apiOperations.SetDimligths( mode, brightness);
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Releases the native library only if it was initialized; afterwards the next status read
        /// or command initializes it again.
        /// </summary>
        public void Dispose()
        {
            apiOperations.Dispose();
        }

        #endregion

        /// <summary>
        /// A null lease means the remoting server keeps this object alive for as long as its
        /// process runs.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }
    }
}
