using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using GarriVel.ThermalControls.Domain;

namespace GarriVel.ThermalControls.Tools.Classes
{
    /// <summary>
    /// A desktop gadget: the fan or sensor it shows, where it stands, and whether it is a pump
    /// (a fan whose id holds "_PUMP").
    /// </summary>
    public class GadgetData
    {
        public string ID { get; set; }
        public ThermalType Type { get; set; }
        public PointF Location { get; set; }
        public bool IsPump { get; set; }
    }

    /// <summary>
    /// The stored gadgets by id.
    /// </summary>
    public class GadgetsReader
    {
        public Dictionary<string, GadgetData> Read()
        {
            var gadgets = new Dictionary<string, GadgetData>();
            foreach (KeyValuePair<string, object> entry in ThermalRegistry.ReadValues(ThermalRegistry.GadgetsKey))
            {
                string[] location = Convert.ToString(entry.Value).Split(';');
                gadgets[entry.Key] = new GadgetData
                {
                    ID = entry.Key,
                    Type = ThermalRegistry.TypeOf(entry.Key),
                    Location = new PointF(parse(location[0]), location.Length > 1 ? parse(location[1]) : 0),
                    IsPump = entry.Key.ToUpperInvariant().Contains("_PUMP")
                };
            }

            return gadgets;
        }

        private static float parse(string text)
        {
            float value;
            return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0;
        }
    }

    /// <summary>
    /// Stores a gadget at a place: undocking a fan or sensor onto the desktop adds its gadget, writing an
    /// existing one moves it.
    /// </summary>
    public class GadgetDataWriter
    {
        public void Write(string id, double left, double top)
        {
            ThermalRegistry.WriteValue(ThermalRegistry.GadgetsKey, id, string.Format(CultureInfo.InvariantCulture, "{0};{1}", left, top));
        }
    }

    /// <summary>
    /// Removes a gadget (it was docked back).
    /// </summary>
    public class GadgetDataCleaner
    {
        public void Clean(string id)
        {
            ThermalRegistry.DeleteValue(ThermalRegistry.GadgetsKey, id);
        }
    }
}
