namespace GarriVel.MasterIOBoard.Communication.Core
{
    public class ObjectFactory
    {
        public ConnectionController NewConnectionController(LightsAPI api)
        {
            return new ConnectionControllerClass(api);
        }
    }
}
