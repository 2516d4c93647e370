namespace GarriVel.GalraLix.Controller.Classes {
    using System.Collections.Generic;
    using System.Linq;
    using GarriVel.GalraLix.Tools;

    /// <summary>A quick-change colour of the tray menu ("#AARRGGBB"): the swatch and the colour the lights get.</summary>
    public class ColorData : QuickChangeColor {
        public ColorData(string colorToShow, string realColor) : base(colorToShow, realColor) {
        }
    }

    /// <summary>The quick-change colours of a device model, from its model data.</summary>
    public class ColorListReader {
        public List<ColorData> ReadColorList(string model) {
            return new ModelSettings(model).QuickChangeColors.Select(color => new ColorData(color.ColorToShow, color.RealColor)).ToList();
        }
    }
}
