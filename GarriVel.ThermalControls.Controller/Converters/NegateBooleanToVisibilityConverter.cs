/*
 * Inverts a Visibility value for binding by swapping Visible for Collapsed, and maps every other
 * value to Visible; converting back yields null.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace GarriVel.ThermalControls.Controller.Converters {

    [ValueConversionAttribute(typeof(Visibility), typeof(Visibility))]
    public class NegateBooleanToVisibilityConverter : IValueConverter {

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            Visibility visibilityValue = (Visibility)value;
            // Only Visible is tested, so Hidden maps to Visible just as Collapsed does.
            return visibilityValue == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            return null;
        }
    }
}
