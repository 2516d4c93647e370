/*
 * Turns a highlight flag into a brush for binding: false gives an opaque light grey brush, true
 * gives red, and converting back yields null.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace GarriVel.ThermalControls.Controller.Converters {

    [ValueConversionAttribute(typeof(bool), typeof(Color))]
    public class HighlightedToColorConverter : IValueConverter {

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            // The value is unboxed directly, so a null or non-boolean input throws rather than
            // falling back to grey.
            bool isHighlighted = (bool)value;
            return isHighlighted == false ? new SolidColorBrush(new Color() {A = 255, R = 200, G = 200, B = 200}) : Brushes.Red;
        }
        
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            return null;
        }
    }
}
