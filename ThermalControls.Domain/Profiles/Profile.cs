using System;
using System.Collections.Generic;
using System.Linq;
using GarriVel.MasterIOBoard.Communication;
using GarriVel.ThermalControls.ModelResources;

namespace GarriVel.ThermalControls.Domain.Profiles
{
    /// <summary>
    /// A thermal profile as stored on disk: the sensors and fans it covers, each fan's setting, the vents,
    /// and the applications whose running flares the fans up to full duty.
    /// </summary>
    public class Profile
    {
        public Profile()
        {
            Sensors = new List<SensorID>();
            Fans = new List<FanData>();
            Applications = new List<string>();
        }

        public Guid Id { get; set; }
        public string Name { get; set; }
        public bool IsDefault { get; set; }
        public bool VentsOpen { get; set; }
        public List<SensorID> Sensors { get; set; }
        public List<FanData> Fans { get; set; }

        /// <summary>
        /// Process names (file names without extension).
        /// </summary>
        public List<string> Applications { get; set; }

        public List<FanData> GetFansWritable()
        {
            return Fans.Where(f => f.IsWritable).ToList();
        }

        /// <summary>
        /// The fan whose FanID name is the given id; null when the profile has none.
        /// </summary>
        public FanData GetFan(string id)
        {
            return Fans.FirstOrDefault(f => f.FanID.ToString() == id);
        }
    }
}
