/*
 * Maps a DurationEnum to a boolean and back. Any value other than Normal reads as true, and true
 * always writes back as Long, so any non-Normal value other than Long comes back as Long after a
 * round trip.
 */
using System;
using System.Globalization;
using System.Windows.Data;

using GarriVel.GalraLix.Tools;

namespace GarriVel.GalraLix.Editor.Classes.Converters
{
	/// <summary>
	/// Provide support to wpf to convert from Duration enum to boolean vaue
	/// </summary>
	[ValueConversion(typeof(DurationEnum), typeof(bool))]
    public class DurationToBooleanConverter : IValueConverter
    {
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			bool converted = false;

			if (value is DurationEnum)
			{
				converted = (DurationEnum)value != DurationEnum.Normal;
			}

            return converted;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
			DurationEnum converted = DurationEnum.Normal;

			// A value that is not a bool makes this unboxing throw.
			if ((bool)value)
			{
				converted = DurationEnum.Long;
			}

			return converted;
        }
    }
}
