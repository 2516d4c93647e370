using GarriVel.MasterIOBoard.Communication.Cooling;
using GarriVel.MasterIOBoard.Communication.Core;

namespace GarriVel.ThermalControls.Domain.Classes
{
    public class CommunicationServiceClass : CommunicationService
    {
        private ITemperatureCommunication communication = new TemperatureCommunicationClass();

        public void CloseVents()
        {
            if (communication != null)
                communication.SetVents(false);
        }

        public void Dispose()
        {
            communication = null;
        }
    }
}
