using System;

namespace GarriVel.MasterIOBoard.Communication.Core
{
    /// <summary>
    /// A fan reading: RPM as the value, and the duty the fan runs at.
    /// </summary>
    [Serializable]
    public class FanElement : ThermalElement
    {
        private readonly int percentage;

        public FanElement(double rpm, int percentage, bool isValid)
            : base(rpm, isValid)
        {
            this.percentage = percentage;
        }

        public int GetPercentage()
        {
            return percentage;
        }
    }
}
