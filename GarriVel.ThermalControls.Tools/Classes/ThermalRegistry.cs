using System;
using System.Collections.Generic;
using GarriVel.MasterIOBoard.Communication;
using GarriVel.ThermalControls.Domain;
using Microsoft.Win32;

namespace GarriVel.ThermalControls.Tools.Classes
{
    /// <summary>
    /// Where the controller keeps its choices: HKCU\Software\GarriVel\ThermalControls with the sub-keys
    /// Settings (one value a setting), Gadgets (one value a desktop gadget, named by its fan or sensor
    /// id, holding "left;top") and QuickView (one value a fan or sensor shown in the tray tooltip,
    /// holding its type).
    /// </summary>
    public static class ThermalRegistry
    {
        public const string RootKey = @"Software\GarriVel\ThermalControls";
        public const string SettingsKey = RootKey + @"\Settings";
        public const string GadgetsKey = RootKey + @"\Gadgets";
        public const string QuickViewKey = RootKey + @"\QuickView";

        public static Dictionary<string, object> ReadValues(string keyName)
        {
            var values = new Dictionary<string, object>();
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(keyName))
            {
                if (key != null)
                {
                    foreach (string name in key.GetValueNames())
                    {
                        values[name] = key.GetValue(name);
                    }
                }
            }

            return values;
        }

        public static void WriteValue(string keyName, string name, object value)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(keyName))
            {
                key.SetValue(name, value);
            }
        }

        public static void DeleteValue(string keyName, string name)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(keyName, true))
            {
                if (key != null)
                {
                    key.DeleteValue(name, false);
                }
            }
        }

        /// <summary>
        /// A fan id (FanID name) is a fan, a sensor id (SensorID name) a sensor, anything else not defined.
        /// </summary>
        public static ThermalType TypeOf(string id)
        {
            if (Enum.IsDefined(typeof(FanID), id))
            {
                return ThermalType.Fan;
            }

            return Enum.IsDefined(typeof(SensorID), id) ? ThermalType.Sensor : ThermalType.NotDefined;
        }
    }
}
