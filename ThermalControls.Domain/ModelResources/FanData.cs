using GarriVel.MasterIOBoard.Communication;
using GarriVel.ThermalControls.Domain.Profiles.Classes.Enums;

namespace GarriVel.ThermalControls.ModelResources
{
    /// <summary>
    /// A profile's setting for one fan.
    /// </summary>
    public class FanData
    {
        public FanData()
        {
            FanSpeedSettings = new FanSpeedSettings();
        }

        public FanID FanID { get; set; }

        /// <summary>
        /// False for fans the board runs by itself (the pump); a profile never writes them.
        /// </summary>
        public bool IsWritable { get; set; }

        public FanSpeedSettings FanSpeedSettings { get; set; }
    }

    public class FanSpeedSettings
    {
        public FanSpeedMode FanSpeedMode { get; set; }

        /// <summary>
        /// Duty in percent: fixed in manual mode, the board's starting duty in automatic mode.
        /// </summary>
        public int Percentage { get; set; }
    }
}
