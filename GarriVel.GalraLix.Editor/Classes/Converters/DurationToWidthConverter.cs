using System;
using System.Globalization;
using System.Windows.Data;

using GarriVel.GalraLix.Tools;

namespace GarriVel.GalraLix.Editor.Classes.Converters
{
	/// <summary>
	/// Provide support to wpf to convert from Duration enum to width value for controls (to change controls layout)
	/// </summary>
	[ValueConversion(typeof(DurationEnum), typeof(int))]
    public class DurationToWidthConverter : IValueConverter
    {
		private const int SHORT_WIDTH = 40;
		private const int LONG_WIDTH = 86;
		private const int PPS_WIDTH = 120;

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
			int converted = SHORT_WIDTH; 

			// A DurationEnum value unboxes to its int; any other type gets the short width.
			if (value is int || value is DurationEnum)
			{
				// 1 gives 86 and 2 gives 120; 0 and any other int keep the short 40.
				if ((int)value == 1)  // LONGPRESS
				{
					converted = LONG_WIDTH;
				}
				else if ((int)value == 2) // PPS
				{
					converted = PPS_WIDTH;
				}
			}
			return converted;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only; returning null pushes nothing back to the source.
            return null;
        }
    }
}
