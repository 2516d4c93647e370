using System.ServiceProcess;

namespace GarriVel.GalraLix.RemotingService
{
    /// <summary>
    /// The Windows service that hosts the lights API for the programs of the session (tcp port 45521).
    /// </summary>
    public class GalraLixWindowsService : ServiceBase
    {
        private readonly APIRemotingServiceClass remotingService = new APIRemotingServiceClass();

        public GalraLixWindowsService()
        {
            ServiceName = "GalraLixWindowsService";
        }

        protected override void OnStart(string[] args)
        {
            remotingService.Start();
        }

        protected override void OnStop()
        {
            remotingService.Stop();
        }
    }
}
