namespace GarriVel.MasterIOBoard.Communication
{
    /// <summary>
    /// The lights board as the device classes drive it (locally or through remoting).
    /// </summary>
    public interface LightsAPI
    {
        DeviceStatus Status { get; }

        bool SendCommand(byte[] command);

        bool ReadModel(out string response);

        bool GetFirmwareVersion(out int version);

        bool WriteStart(DataID id);

        bool WriteFinished();

        bool ClearVisualization(DataID id);

        DeviceStatus ForceConnection();

        void EnteringIntoS3();

        void ResumingFromS3();
    }
}
