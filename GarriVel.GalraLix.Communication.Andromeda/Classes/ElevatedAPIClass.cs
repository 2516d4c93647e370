/*
 * Implements the lights API over a COM object instead of the in-process library: the first member
 * called builds an APIOperationsClass around the BiosSupportAPI that ObjectFactory.NewUacAPI
 * returns for the class and interface ids in Settings. Every member calls initAPIOperations before
 * forwarding, so the COM object is obtained only on first use and then reused; command handling,
 * lazy native initialization and the power-state write sequence all happen in that operations
 * object. The Andromeda ObjectFactory uses this class when the remote repository cannot be
 * reached.
 */
using System;
using System.Runtime;
using System.Collections.Generic;
using GarriVel.MasterIOBoard.Communication;
using GarriVel.Tools.Classes;
using GarriVel.GalraLix.Communication.Andromeda.COM;

namespace GarriVel.GalraLix.Communication.Andromeda.Classes
{
    public class ElevatedAPIClass : LightsAPI, IDisposable
    {
        /// <summary>
        /// Null until the first member runs; after that it is never replaced, so a failed
        /// connection keeps the same COM object and only retries its Initialize.
        /// </summary>
        private APIOperationsClass apiOperations;

        public bool IsConnected
        {
            get
            {
                // Reading IsConnected creates the operations object but does not run native
                // initialization; it stays false until Status or a command has connected.
                initAPIOperations();
                return apiOperations.IsConnected;
            }
        }

        public DeviceStatus Status
        {
            get
            {
                initAPIOperations();
                return apiOperations.Status;
            }
        }

        public bool IsWritingFirmware
        {
            get
            {
                initAPIOperations();
                return apiOperations.IsWritingFirmware;
            }
        }

        /// <summary>
        /// Same as reading Status: the first call initializes the library behind the COM object.
        /// </summary>
        public DeviceStatus OpenDevice()
        {
            initAPIOperations();
            return apiOperations.Status;
        }

        /// <summary>
        /// The reset modifier is not used; only the status is returned.
        /// </summary>
        public DeviceStatus SendResetCommand(ResetModifiers resetModifier)
        {
            initAPIOperations();
            return apiOperations.Status;
        }

        public bool SendCommand(byte[] command)
        {
            initAPIOperations();
            return apiOperations.SendCommand(command);
        }

        public bool SendCommand(byte[] command, int timeout)
        {
            initAPIOperations();
            return apiOperations.SendCommand(command, timeout);
        }

        public bool SendStartCommand(bool overridePowerStatus)
        {
            initAPIOperations();
            return apiOperations.SendStartCommand(overridePowerStatus);
        }

        public bool SendTimingCommand(int timing)
        {
            initAPIOperations();
            return apiOperations.SendTimingCommand(timing);
        }

        public bool ReadModel(out string response)
        {
            initAPIOperations();
            return apiOperations.ReadModel(out response);
        }

        public bool GetFirmwareVersion(out int version)
        {
            initAPIOperations();
            return apiOperations.GetFirmwareVersion(out version);
        }

        public bool WriteModel(string modelName)
        {
            initAPIOperations();
            return apiOperations.WriteModel(modelName);
        }

        /// <summary>
        /// Starts a stored write for POWERON or BATTERY; the chosen state stays in the operations
        /// object until WriteFinished.
        /// </summary>
        public bool WriteStart(DataID id)
        {
            initAPIOperations();
            return apiOperations.WriteStart(id);
        }

        public bool WriteFinished()
        {
            initAPIOperations();
            return apiOperations.WriteFinished();
        }

        public bool ClearVisualization(DataID id)
        {
            initAPIOperations();
            return apiOperations.ClearVisualization(id);
        }

        public bool WriteFirmware(string romFile, bool percent)
        {
            initAPIOperations();
            return apiOperations.WriteFirmware(romFile, percent);
        }

        public List<uint> ReadLedColorDefaults()
        {
            initAPIOperations();
            return apiOperations.ReadLedColorDefaults();
        }


        #region LightsAPI Members


        public DeviceStatus ForceConnection()
        {
            initAPIOperations();
            return apiOperations.ForceConnection();
        }

        #endregion

        #region LightsAPI Members


        public void EnteringIntoS3()
        {
            initAPIOperations();
            apiOperations.EnteringIntoS3();
        }

        public void ResumingFromS3()
        {
            initAPIOperations();
            apiOperations.ResumingFromS3();
        }

        #endregion

        #region LightsAPI Members


        public bool SetDimligths(DimLigthsMode mode, int brightness)
        {
            initAPIOperations();
            return apiOperations.SetDimligths( mode, brightness);
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// If no member ran before, this builds the operations object only to dispose it; since it
        /// never connected, no Release is sent.
        /// </summary>
        public void Dispose()
        {
            initAPIOperations();
            apiOperations.Dispose();
        }

        #endregion

        /// <summary>
        /// The returned COM object is passed straight in; the operations object treats a null api
        /// as not connected.
        /// </summary>
        private void initAPIOperations()
        {
            if (apiOperations != null) return;
            
            apiOperations = new APIOperationsClass(GarriVel.Tools.Classes.ObjectFactory.NewUacAPI().getCom<BiosSupportAPI>(
                    COM.Settings.CLASSIDAndromedaBiosSupportGUID,
                    COM.Settings.IIDAndromedaBiosSupportGUID));
        }
    }
}
