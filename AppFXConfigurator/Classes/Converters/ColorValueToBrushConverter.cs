/*
 * Turns a packed uint color into a solid brush for WPF bindings, giving a transparent brush for
 * any other value; converting back leaves the source unchanged.
 */
namespace AppFXConfigurator.Classes.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using System.Windows.Media;

    public class ColorValueToBrushConverter : IValueConverter {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            if (!(value is uint)) {
                return Brushes.Transparent;
            }

            uint color = (uint) value;
            // Bits 16-23 are red, 8-15 green and 0-7 blue, and the top byte is dropped; e.g.
            // 0x00FF8000 gives red 255, green 128, blue 0.
            return new SolidColorBrush(Color.FromRgb((byte) (color >> 16), (byte) (color >> 8), (byte) color));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            return Binding.DoNothing;
        }
    }
}
