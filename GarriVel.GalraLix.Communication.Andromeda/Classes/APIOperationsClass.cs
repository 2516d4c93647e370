/*
 * Turns lighting command byte arrays into native color calls and answers the rest of the lights
 * API with fixed results. Each call that needs the device first runs initialize, which keeps
 * calling Initialize on the injected BiosSupportAPI until one call returns 0. The state field
 * links WriteStart, SendCommand and WriteFinished: between the first and the last, colors go to
 * SetLightColorDataForPState for the chosen power state, otherwise to SetLightColor. Dispose calls
 * Release only after a successful initialize.
 */
using System;
using GarriVel.GalraLix.Communication.Andromeda.COM;
using System.Collections.Generic;
using GarriVel.MasterIOBoard.Communication;
using GarriVel.GalraLix.Communication.Andromeda.Classes;

namespace GarriVel.GalraLix.Communication.Andromeda.Classes
{
    public class APIOperationsClass : LightsAPI , IDisposable
    {
        private readonly BiosSupportAPI api;

        public bool IsConnected { get; private set; }

        public DeviceStatus Status
        {
            get
            {
                initialize();
                if (!IsConnected)
                    return DeviceStatus.INITIALIZATION_FAILED;

                return DeviceStatus.CONNECTED;
            }
        }

        public bool IsWritingFirmware   
        {
            get { return false; }
        }

        /// <summary>
        /// -1 means no stored write is in progress; WriteStart sets 0 or 3 from
        /// convertDataIDToState.
        /// </summary>
        private int state = -1;

        public APIOperationsClass(BiosSupportAPI realAPI)
        {
            api = realAPI;
        }

        public DeviceStatus OpenDevice()
        {
            return Status;
        }

        public DeviceStatus SendResetCommand(ResetModifiers resetModifier)
        {
            return Status;
        }

        public bool SendCommand(byte[] command)
        {
            initialize();

            if (!IsConnected)
            {
                return false;
            }

            // Only commands whose second byte is 3 set a color; any other command is reported as
            // done without a native call. A color command must hold at least nine bytes, or the
            // indexing below throws.
            if (command[1] != 0x3)
                return true;

            uint color = 0xFF000000 | (uint) (command[6] << 16 | command[7] << 8 | command[8]);
            // Example: bytes 0xAB, 0xCD, 0xEF give 0xFFABCDEF, which the mask and shift turn into
            // 0x0F0A0C0E.
            color = (color & 0xF0F0F0F0) >> 4; // Reduce 8 to 4 bits color

            // Only the low three bits of the sixth byte survive the mask: 0x05 gives zone mask 5,
            // while 0x08 gives 0, which returns true with no native call.
            uint multiZone = ((uint) command[3] << 16 | (uint) command[4] << 8 | (uint) command[5]) & 7;
            if (multiZone < 1 || multiZone > 7) 
                return true;

            // A native status of 0 counts as success.
            return state == -1 ? (api.SetLightColor(multiZone, color) == 0) : (api.SetLightColorDataForPState(multiZone, color, state) == 0);
        }

        public bool SendCommand(byte[] command, int timeout)
        {
            // The timeout is not used.
            return SendCommand(command);
        }

        public bool SendStartCommand(bool overridePowerStatus)
        {
            return true;
        }

        public bool SendTimingCommand(int timing)
        {
            return true;
        }

        public bool ReadModel(out string response)
        {
            response = "";
            return true;
        }

        public bool GetFirmwareVersion(out int version)
        {
            version = 0;
            return true;
        }

        public bool WriteModel(string modelName)
        {
            return true;
        }

        public bool WriteStart(DataID id)
        {
            // Only POWERON and BATTERY start a stored write; any other id leaves state at -1 and
            // returns false, so following commands set the live color.
            state = convertDataIDToState(id);

            return state == -1 ? false : true;
        }

        public bool WriteFinished()
        {
            // Always switches back to live color calls, even when no write was started.
            state = -1;
            return true;
        }

        public bool ClearVisualization(DataID id)
        {
            initialize();

            if (!IsConnected)
            {
                return false;
            }

            // This local shadows the field, so clearing never changes a stored write in progress.
            int state = convertDataIDToState(id);
            if (state == -1)
                return false;
            // Mask 7 sets every zone bit SendCommand can pass, and the color has zero channels
            // with the same top byte SendCommand sets.
            return (api.SetLightColorDataForPState(7, 0xFF000000, state) == 0);
        }

        public bool WriteFirmware(string romFile, bool percent)
        {
            return true;
        }

        public List<uint> ReadLedColorDefaults()
        {
            return new List<uint>();
        }

        public DeviceStatus ForceConnection()
        {
            return OpenDevice();
        }

        public void EnteringIntoS3()
        {
        }

        public void ResumingFromS3()
        {
        }

        public bool SetDimligths(DimLigthsMode mode, int brightness)
        {
            return true;
        }

        public void Dispose()
        {
            if (IsConnected)
                api.Release();
            IsConnected = false;
        }

        private void initialize()
        {
            if (IsConnected) return;

            try
            {
                 // A null api or any exception leaves IsConnected false, so the next call tries
                 // again.
                 IsConnected = (api != null && api.Initialize() == 0);
            }
            catch 
            {
                IsConnected = false;
            }
        }

        private int convertDataIDToState(DataID id)
        {
            switch (id)
            {
                case DataID.POWERON:
                    return 0;
                case DataID.BATTERY:
                    return 3;
                default:
                    return -1;
            }
        }
    }
}
