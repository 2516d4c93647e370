using System;

namespace GarriVel.MasterIOBoard.Communication.Core
{
    /// <summary>
    /// The connection of a device to its board, as the lights API reports it.
    /// </summary>
    public class ConnectionControllerClass : ConnectionController, IDisposable
    {
        private readonly LightsAPI api;

        public ConnectionControllerClass(LightsAPI api)
        {
            this.api = api;
        }

        public DeviceStatus Status
        {
            get { return api.Status; }
        }

        public bool ForceConnection()
        {
            return api.ForceConnection() == DeviceStatus.CONNECTED;
        }

        public void EnteringIntoS3()
        {
            api.EnteringIntoS3();
        }

        public void ResumingFromS3()
        {
            api.ResumingFromS3();
        }

        public void Dispose()
        {
            (api as IDisposable)?.Dispose();
        }
    }
}
