using System.Linq;
using GarriVel.MasterIOBoard.Communication.Cooling;
using GarriVel.MasterIOBoard.Communication.Core;

namespace GarriVel.ThermalControls.Domain.Profiles.Classes
{
    public class ProfileProcessorClass : ProfileProcessor
    {
        private readonly ITemperatureCommunication communication = new TemperatureCommunicationClass();

        public bool Verified(Profile profile)
        {
            return profile.Sensors.All(communication.InstalledSensors.Contains)
                && profile.Fans.All(f => communication.InstalledFans.Contains(f.FanID));
        }
    }
}
