using System.Collections.ObjectModel;
using System.Linq;

namespace GarriVel.GalraLix.Tools
{
    /// <summary>
    /// What one device model shows: its main visualization (Type1), or the one shown while a
    /// program (ApplicationName: its path) has the focus.
    /// </summary>
    public partial class Visualization
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public VisualizationType Type { get; set; }
        public string ApplicationName { get; set; }
        public int DeviceID { get; set; }
        public string Model { get; set; }
        public Zones Zones { get; set; }

        public Visualization(int id, string name, VisualizationType type, string applicationName, int deviceID, string model)
        {
            ID = id;
            Name = name;
            Type = type;
            ApplicationName = applicationName ?? "";
            DeviceID = deviceID;
            Model = model;
            Zones = new Zones();
        }

        public Visualization Duplicate()
        {
            Visualization copy = new Visualization(ID, Name, Type, ApplicationName, DeviceID, Model);
            foreach (Zone zone in Zones)
            {
                copy.Zones.Add(zone.Duplicate());
            }
            return copy;
        }
    }

    public partial class Visualizations : ObservableCollection<Visualization>
    {
        public Visualization Get(string model, string name)
        {
            return this.FirstOrDefault(visualization => visualization.Model == model && visualization.Name == name);
        }

        public Visualization Get(string model, VisualizationType type)
        {
            return this.FirstOrDefault(visualization => visualization.Model == model && visualization.Type == type);
        }
    }

    /// <summary>Everything a theme file holds.</summary>
    public class ThemeData
    {
        public int Tempo { get; set; }
        public WorkingMode Mode { get; set; }
        public Visualizations Visualizations { get; private set; }

        public ThemeData(WorkingMode mode, int tempo)
        {
            Mode = mode;
            Tempo = tempo;
            Visualizations = new Visualizations();
        }
    }
}
