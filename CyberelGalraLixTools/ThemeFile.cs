using System;
using System.Linq;
using System.Xml.Linq;

namespace GarriVel.GalraLix.Tools
{
    /// <summary>
    /// Reads and writes theme files (user .ath and predefined .apt, one format):
    /// &lt;Theme Mode Tempo&gt;&lt;Visualization ID Name Type Application DeviceID Model&gt;&lt;Zone Name Loop&gt;
    /// &lt;Action Type Color1="#AARRGGBB" Color2 Tempo Duration/&gt;. Zones take their rules and lights from the model's data.
    /// </summary>
    public static class ThemeFile
    {
        /// <summary>Throws when the file is missing or is not a theme.</summary>
        public static ThemeData Load(string path)
        {
            XElement root = XElement.Load(path);
            if (root.Name != "Theme")
            {
                throw new FormatException("Not a theme file: " + path);
            }
            ThemeData theme = new ThemeData(parse<WorkingMode>(root, "Mode"), (int)root.Attribute("Tempo"));
            foreach (XElement v in root.Elements("Visualization"))
            {
                Visualization visualization = new Visualization((int)v.Attribute("ID"), (string)v.Attribute("Name"), parse<VisualizationType>(v, "Type"),
                                                                (string)v.Attribute("Application"), (int)v.Attribute("DeviceID"), (string)v.Attribute("Model"));
                visualization.Zones = new ModelSettings(visualization.Model).CreateZones();
                foreach (XElement z in v.Elements("Zone"))
                {
                    string name = (string)z.Attribute("Name");
                    Zone zone = visualization.Zones[name];
                    if (zone == null)
                    {
                        zone = new Zone(name, new[] { new ZoneGroup(name, Enumerable.Empty<Led>()) });
                        visualization.Zones.Add(zone);
                    }
                    zone.Loop = (bool?)z.Attribute("Loop") ?? false;
                    foreach (XElement a in z.Elements("Action"))
                    {
                        zone.Actions.Add(new Action(zone.Actions.Count, parse<ActionEnum>(a, "Type"), Utils.ParseArgb((string)a.Attribute("Color1")),
                                                    Utils.ParseArgb((string)a.Attribute("Color2")), (int?)a.Attribute("Tempo") ?? theme.Tempo,
                                                    a.Attribute("Duration") == null ? DurationEnum.Normal : parse<DurationEnum>(a, "Duration")));
                    }
                }
                theme.Visualizations.Add(visualization);
            }
            return theme;
        }

        public static void Save(ThemeData theme, string path)
        {
            new XElement("Theme", new XAttribute("Mode", name(theme.Mode, "Basic", "Advanced")), new XAttribute("Tempo", theme.Tempo),
                         theme.Visualizations.Select(toElement)).Save(path);
        }

        private static XElement toElement(Visualization v)
        {
            return new XElement("Visualization", new XAttribute("ID", v.ID), new XAttribute("Name", v.Name ?? ""), new XAttribute("Type", name(v.Type, "Type1", "Application")),
                                new XAttribute("Application", v.ApplicationName ?? ""), new XAttribute("DeviceID", v.DeviceID), new XAttribute("Model", v.Model ?? ""),
                                v.Zones.Select(z => new XElement("Zone", new XAttribute("Name", z.Name), new XAttribute("Loop", z.Loop), z.Actions.Select(toElement))));
        }

        private static XElement toElement(Action a)
        {
            return new XElement("Action", new XAttribute("Type", name(a.Type, "Color", "Morph", "Pulse", "PlayPowerStatus")), new XAttribute("Color1", Utils.ToArgbString(a.Color1Argb)),
                                new XAttribute("Color2", Utils.ToArgbString(a.Color2Argb)), new XAttribute("Tempo", a.Tempo), new XAttribute("Duration", name(a.Duration, "Normal", "Long")));
        }

        /// <summary>
        /// The file's name for a value that has several spellings: the first of the given names that means it,
        /// else the runtime's name (values with one spelling).
        /// </summary>
        private static string name<T>(T value, params string[] names)
        {
            return names.FirstOrDefault(n => Enum.Parse(typeof(T), n).Equals(value)) ?? value.ToString();
        }

        private static T parse<T>(XElement element, string name)
        {
            return (T)Enum.Parse(typeof(T), (string)element.Attribute(name), true);
        }
    }
}
