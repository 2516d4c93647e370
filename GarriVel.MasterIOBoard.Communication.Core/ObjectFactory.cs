namespace GarriVel.MasterIOBoard.Communication.Core
{
    public partial class ObjectFactory
    {
        public ConnectionController NewConnectionController(LightsAPI api)
        {
            return new ConnectionControllerClass(api);
        }
    }
}
