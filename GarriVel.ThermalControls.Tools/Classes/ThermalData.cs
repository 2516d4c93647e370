using System;
using System.Collections.Generic;
using GarriVel.ThermalControls.Domain;

namespace GarriVel.ThermalControls.Tools.Classes
{
    /// <summary>
    /// A fan or sensor chosen for the tray tooltip's quick view.
    /// </summary>
    public class ThermalData
    {
        public ThermalData(string id, ThermalType type)
        {
            ID = id;
            Type = type;
        }

        public string ID { get; private set; }
        public ThermalType Type { get; private set; }
    }

    /// <summary>
    /// The quick-view choices by id.
    /// </summary>
    public class ThermalDataReader
    {
        public Dictionary<string, ThermalData> Read()
        {
            var data = new Dictionary<string, ThermalData>();
            foreach (KeyValuePair<string, object> entry in ThermalRegistry.ReadValues(ThermalRegistry.QuickViewKey))
            {
                ThermalType type;
                Enum.TryParse(Convert.ToString(entry.Value), out type);
                data[entry.Key] = new ThermalData(entry.Key, type);
            }

            return data;
        }
    }

    /// <summary>
    /// Adds a fan or sensor to the quick view; its type follows from the id.
    /// </summary>
    public class ThermalDataCreator
    {
        public void Create(string id)
        {
            ThermalRegistry.WriteValue(ThermalRegistry.QuickViewKey, id, ThermalRegistry.TypeOf(id).ToString());
        }
    }

    public class ThermalDataCleaner
    {
        public void Clean(string id)
        {
            ThermalRegistry.DeleteValue(ThermalRegistry.QuickViewKey, id);
        }
    }
}
