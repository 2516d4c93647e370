/*
 * XmlSerializer writes the list as an element named Strings, with each entry as a child element
 * named string.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace GarriVel.ThermalControls.Controller.Classes
{
    [XmlRootAttribute("GadgetVersionNumberCollection")]
    public class GadgetVersionNumberCollection
    {
        [XmlArrayItemAttribute("string")]
        public List<string> Strings { get; set; } 
    }
}
