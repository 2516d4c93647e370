using System.ServiceProcess;

namespace GarriVel.GalraLix.RemotingService
{
    public static class Program
    {
        public static void Main()
        {
            ServiceBase.Run(new GalraLixWindowsService());
        }
    }
}
