using System.Collections.Generic;

namespace GarriVel.MasterIOBoard.Communication
{
    /// <summary>
    /// The lights board as the device classes drive it (locally or through remoting).
    /// </summary>
    public interface LightsAPI
    {
        bool IsConnected { get; }

        DeviceStatus Status { get; }

        bool IsWritingFirmware { get; }

        DeviceStatus OpenDevice();

        DeviceStatus SendResetCommand(ResetModifiers resetModifier);

        bool SendCommand(byte[] command);

        bool SendCommand(byte[] command, int timeout);

        bool SendStartCommand(bool overridePowerStatus);

        bool SendTimingCommand(int timing);

        bool ReadModel(out string response);

        bool GetFirmwareVersion(out int version);

        bool WriteModel(string modelName);

        bool WriteStart(DataID id);

        bool WriteFinished();

        bool ClearVisualization(DataID id);

        bool WriteFirmware(string romFile, bool percent);

        List<uint> ReadLedColorDefaults();

        DeviceStatus ForceConnection();

        void EnteringIntoS3();

        void ResumingFromS3();

        bool SetDimligths(DimLigthsMode mode, int brightness);
    }
}
