using System;
using System.Globalization;
using System.Resources;
using GarriVel.ThermalControls.Domain;

namespace GarriVel.ThermalControls.App.Helpers
{
    /// <summary>
    /// Texts for fans, sensors and their readings as the thermal views show them. Readings come from the
    /// board in degrees Celsius or RPM.
    /// </summary>
    public static class ThermalHelper
    {
        private static readonly ResourceManager names = new ResourceManager("GarriVel.ThermalControls.App.Helpers.ThermalStrings", typeof(ThermalHelper).Assembly);

        /// <summary>
        /// The display name of a fan or sensor id (a FanID or SensorID name); an unknown id shows as it is.
        /// </summary>
        public static string ThermalNameResourceString(string id)
        {
            return names.GetString(id) ?? id;
        }

        /// <summary>
        /// A reading with its unit, e.g. "45 °C", "113 °F" for that same reading, "1200 RPM".
        /// </summary>
        public static string ThermalValueFormattedText(string value, MeasurementUnit unit)
        {
            double reading;
            if (!double.TryParse(value, NumberStyles.Float, CultureInfo.CurrentCulture, out reading))
            {
                return value;
            }

            switch (unit)
            {
                case MeasurementUnit.Celsius:
                    return string.Format("{0:0.#} °C", reading);
                case MeasurementUnit.Fahrenheit:
                    return string.Format("{0:0.#} °F", reading * 9 / 5 + 32);
                default:
                    return string.Format("{0:0} RPM", reading);
            }
        }

        /// <summary>
        /// A pump shows whether it turns rather than its speed.
        /// </summary>
        public static string ThermalValuePumpText(double rpm)
        {
            return names.GetString(rpm > 0 ? "PumpRunning" : "PumpStopped");
        }
    }
}
