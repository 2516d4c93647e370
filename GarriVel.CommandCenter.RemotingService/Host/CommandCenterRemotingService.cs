using System.ServiceProcess;

namespace GarriVel.CommandCenter.RemotingService
{
    /// <summary>
    /// The service that hosts the Command Center remoting objects on TCP 45520 (local requests only).
    /// </summary>
    public class CommandCenterRemotingService : ServiceBase
    {
        private readonly APIRemotingServiceClass remotingService = new APIRemotingServiceClass();

        public CommandCenterRemotingService()
        {
            ServiceName = "CommandCenterRemotingService";
        }

        public static void Main()
        {
            Run(new CommandCenterRemotingService());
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
