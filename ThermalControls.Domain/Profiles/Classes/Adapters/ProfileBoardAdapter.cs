using GarriVel.MasterIOBoard.Communication.Cooling;
using GarriVel.ThermalControls.Domain.Applications;
using GarriVel.ThermalControls.Domain.Profiles.Classes.Enums;
using GarriVel.ThermalControls.ModelResources;

namespace GarriVel.ThermalControls.Domain.Profiles.Classes.Adapters
{
    /// <summary>
    /// Sends a profile's settings to the board.
    /// </summary>
    public class ProfileBoardAdapter
    {
        private readonly ITemperatureCommunication communication;

        public ProfileBoardAdapter(ITemperatureCommunication communication)
        {
            this.communication = communication;
        }

        public void Vents(Profile profile)
        {
            communication.SetVents(profile.VentsOpen);
        }

        public void Thermal(Profile profile)
        {
            foreach (FanData fan in profile.GetFansWritable())
                communication.SetFan(fan.FanID, fan.FanSpeedSettings.FanSpeedMode == FanSpeedMode.Manual, fan.FanSpeedSettings.Percentage);
        }

        /// <summary>
        /// While one of the profile's applications runs, every writable fan runs at full duty.
        /// </summary>
        public void FlareUp(Profile profile)
        {
            if (!RunningApplications.AnyRunning(profile.Applications))
                return;
            foreach (FanData fan in profile.GetFansWritable())
                communication.SetFan(fan.FanID, true, 100);
        }
    }
}
