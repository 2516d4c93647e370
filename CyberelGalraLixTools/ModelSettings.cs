using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace GarriVel.GalraLix.Tools
{
    /// <summary>A quick-change colour: the swatch shown in the menu and the colour sent to the lights.</summary>
    public class QuickChangeColor
    {
        public string ColorToShow { get; private set; }
        public string RealColor { get; private set; }

        public QuickChangeColor(string colorToShow, string realColor)
        {
            ColorToShow = colorToShow;
            RealColor = realColor;
        }
    }

    /// <summary>
    /// What a device model offers, read from Models/&lt;model&gt;.xml under ApplicationSettings.ModelsPath:
    /// tempo limits, support flags, its zones (with the LED bits they drive) and the quick-change
    /// colours. An unknown model supports nothing and has no zones.
    /// </summary>
    public class ModelSettings
    {
        private XElement data;

        public int DefaultTempo { get { return number("DefaultTempo", 100); } }
        public int MinimumTempo { get { return number("MinimumTempo", 100); } }
        public int MaximumTempo { get { return number("MaximumTempo", 100); } }
        public int ActionsPerZoneAllowed { get { return number("ActionsPerZone", 1); } }
        public int MinimumBrightness { get { return number("MinimumBrightness", 0); } }
        public bool SupportTempo { get { return flag("SupportTempo"); } }
        public bool SupportPreview { get { return flag("SupportPreview"); } }
        public bool SupportKeypad { get { return flag("SupportKeypad"); } }
        public bool SupportGoDark { get { return flag("SupportGoDark"); } }
        public bool SupportChangeBrightness { get { return flag("SupportChangeBrightness"); } }

        public List<QuickChangeColor> QuickChangeColors
        {
            get
            {
                return data == null ? new List<QuickChangeColor>() :
                    data.Elements("QuickColor").Select(c => new QuickChangeColor((string)c.Attribute("Show"), (string)c.Attribute("Real"))).ToList();
            }
        }

        public ModelSettings(string model)
        {
            ReadModelDataFor(model);
        }

        public void ReadModelDataFor(string model)
        {
            data = null;
            string file = Path.Combine(ApplicationSettings.ModelsPath, (model ?? "") + ".xml");
            if (!string.IsNullOrEmpty(model) && File.Exists(file))
            {
                data = XElement.Load(file);
            }
        }

        /// <summary>New zones of this model as its data defines them, without actions.</summary>
        public Zones CreateZones()
        {
            Zones zones = new Zones();
            if (data == null)
            {
                return zones;
            }
            foreach (XElement element in data.Elements("Zone"))
            {
                int mask = (int)element.Attribute("Leds");
                IEnumerable<Led> leds = Enumerable.Range(0, 31).Where(bit => (mask & (1 << bit)) != 0).Select(bit => new Led(1 << bit));
                string groupName = (string)element.Attribute("Group") ?? (string)element.Attribute("Name");
                zones.Add(new Zone((string)element.Attribute("Name"), new[] { new ZoneGroup(groupName, leds) })
                {
                    Fixed = flag(element, "Fixed", false),
                    IsColorAllowed = flag(element, "Color", true),
                    IsMorphAllowed = flag(element, "Morph", true),
                    IsPulseAllowed = flag(element, "Pulse", true),
                    IsAddAllowed = flag(element, "Add", true),
                    IsRemoveAllowed = flag(element, "Remove", true),
                    IsUpdateAllowed = flag(element, "Update", true),
                    ForceLoopIfActionsPresent = flag(element, "ForceLoop", false)
                });
            }
            return zones;
        }

        private int number(string name, int defaultValue)
        {
            return data == null || data.Attribute(name) == null ? defaultValue : (int)data.Attribute(name);
        }

        private bool flag(string name)
        {
            return data != null && flag(data, name, false);
        }

        private static bool flag(XElement element, string name, bool defaultValue)
        {
            return element.Attribute(name) == null ? defaultValue : (bool)element.Attribute(name);
        }
    }
}
