/*
 * Sample payload for AppData.SerializeTestFile: the constructor fills the version collection with
 * three fixed version strings, so serializing a new instance shows the list's XML form.
 */
using System.Collections.Generic;
using GarriVel.ThermalControls.Controller.Classes;

namespace GarriVel.ThermalControls.Controller
{
    public class AppDataTestType
    {
        public GadgetVersionNumberCollection GadgetVersionNumCollection { get; set; }
        public AppDataTestType()
        {
            GadgetVersionNumCollection = new GadgetVersionNumberCollection();
            GadgetVersionNumCollection.Strings = new System.Collections.Generic.List<string>();
            GadgetVersionNumCollection.Strings.Add("1.0.0.0");
            GadgetVersionNumCollection.Strings.Add("1.0.0.1");
            GadgetVersionNumCollection.Strings.Add("1.0.0.2");
        }
    }
}
