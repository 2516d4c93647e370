using System;

namespace GarriVel.MasterIOBoard.Communication
{
    /// <summary>
    /// One reading from the board: a temperature in degrees Celsius, or a fan's RPM.
    /// </summary>
    [Serializable]
    public class ThermalElement
    {
        private readonly double value;

        public ThermalElement(double value, bool isValid)
        {
            this.value = value;
            IsValid = isValid;
        }

        /// <summary>
        /// False when the board could not be read; the value is then 0.
        /// </summary>
        public bool IsValid { get; private set; }

        public double GetValue()
        {
            return value;
        }
    }
}
