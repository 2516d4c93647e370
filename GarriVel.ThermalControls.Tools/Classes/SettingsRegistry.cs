using System;
using System.Collections.Generic;
using GarriVel.ThermalControls.Tools.Enums;

namespace GarriVel.ThermalControls.Tools.Classes
{
    /// <summary>
    /// The controller's settings as the settings dialog edits them.
    /// </summary>
    public class SettingsData
    {
        public SettingsData()
        {
            PollingInterval = SettingsRegistryDataReader.DEFAULT_POLLING_INTERVAL;
            TemperatureInCelsius = true;
        }

        /// <summary>
        /// True: when Windows starts the controller (/auto) it closes again at once.
        /// </summary>
        public bool ManualStartup { get; set; }

        /// <summary>
        /// Milliseconds between two readings of the board.
        /// </summary>
        public int PollingInterval { get; set; }

        public bool TemperatureInCelsius { get; set; }
    }

    /// <summary>
    /// Reads the settings; a setting never written reads as its default (automatic startup, one
    /// reading a second, degrees Celsius).
    /// </summary>
    public class SettingsRegistryDataReader
    {
        public const int DEFAULT_POLLING_INTERVAL = 1000;

        public SettingsData Read()
        {
            Dictionary<string, object> values = ThermalRegistry.ReadValues(ThermalRegistry.SettingsKey);
            var data = new SettingsData();
            object value;

            if (values.TryGetValue("ManualStartup", out value))
            {
                data.ManualStartup = Convert.ToInt32(value) != 0;
            }

            if (values.TryGetValue("PollingInterval", out value))
            {
                data.PollingInterval = Convert.ToInt32(value);
            }

            if (values.TryGetValue("TemperatureInCelsius", out value))
            {
                data.TemperatureInCelsius = Convert.ToInt32(value) != 0;
            }

            return data;
        }
    }

    public class SettingsRegistryDataWriter
    {
        public void Write(SettingsData data)
        {
            ThermalRegistry.WriteValue(ThermalRegistry.SettingsKey, "ManualStartup", data.ManualStartup ? 1 : 0);
            ThermalRegistry.WriteValue(ThermalRegistry.SettingsKey, "PollingInterval", data.PollingInterval);
            ThermalRegistry.WriteValue(ThermalRegistry.SettingsKey, "TemperatureInCelsius", data.TemperatureInCelsius ? 1 : 0);
        }
    }

    /// <summary>
    /// The gadget layout chosen in the tray menu, kept with the settings by its name; none when unset or unknown.
    /// </summary>
    public static class SettingsRegistryHelper
    {
        public static GadgetsLayout GetRegistryGadgetsLayout()
        {
            object value;
            GadgetsLayout layout;
            if (ThermalRegistry.ReadValues(ThermalRegistry.SettingsKey).TryGetValue("GadgetsLayout", out value)
                && Enum.TryParse(Convert.ToString(value), out layout))
            {
                return layout;
            }

            return GadgetsLayout.None;
        }

        public static void SetRegistryGadgetsLayout(GadgetsLayout layout)
        {
            ThermalRegistry.WriteValue(ThermalRegistry.SettingsKey, "GadgetsLayout", layout.ToString());
        }
    }
}
