/*
 * Turns a bound Action into the brush that fills its area. A color action gets a solid brush, a
 * morph gets a left-to-right gradient from Color1 to Color2, and every other case gets a
 * transparent brush.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

using GarriVel.GalraLix.Tools;
using Action = GarriVel.GalraLix.Tools.Action;

namespace GarriVel.GalraLix.Editor.Classes.Converters
{
	/// <summary>
	/// Provide support to wpf to convert the fill of an area
	/// </summary>
	[ValueConversion(typeof(Action), typeof(Brush))]
	public class ActionToFillConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// A null or non-Action value falls through to the transparent brush at the end.
			var action = value as Action;

			if (action != null)
			{
				switch (action.Type) 
				{
					case ActionEnum.Color:
					{
						return new SolidColorBrush(action.Color1);
					}
					case ActionEnum.Pulse:
					{
                        return Brushes.Transparent;
					}
					case ActionEnum.Morph:
					{
						return new LinearGradientBrush(action.Color1, action.Color2, 0);
					}
				}
			}

			return Brushes.Transparent;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Back conversion always returns null, so bindings that use this converter are one-way
			// in effect.
			return null;
		}
	}
}
