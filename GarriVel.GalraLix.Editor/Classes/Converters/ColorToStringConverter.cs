/*
 * Converts between a WPF Color and its hex text for two-way binding. Color.ToString gives the
 * #AARRGGBB form, and the text is split back into alpha, red, green and blue bytes through
 * Utils.GetColorComponents.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

using GarriVel.GalraLix.Tools;

namespace GarriVel.GalraLix.Editor.Classes.Converters
{
	/// <summary>
	/// Provide support to convert the string color to color xaml native type (web coded)
	/// </summary>
	[ValueConversion(typeof(Color), typeof(string))]
	class ColorToStringConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Non-Color input, null included, shows as opaque black.
			string converted = "#FF000000";

			if (value is Color)
			{
				converted = value.ToString();

			}

			return converted;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			byte alpha, red, green, blue;

			// The bound value must be a string; any other type makes this cast throw.
			Utils.GetColorComponents((string)value, out alpha, out red, out green, out blue);

			return Color.FromArgb(alpha, red, green, blue);
		}
	}
}
