using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace GarriVel.GalraLix.Editor.Classes.FXConverters
{
    /// <summary>
    /// Shows an AppFX colour (uint ARGB) as a brush.
    /// </summary>
    public class ArgbToBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            uint argb = System.Convert.ToUInt32(value);
            return new SolidColorBrush(Color.FromArgb((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only (the colours are edited through the picker).
            return null;
        }
    }
}
