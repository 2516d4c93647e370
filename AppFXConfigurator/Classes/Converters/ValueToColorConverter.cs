using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using Col = LightFXConfigurator.Classes.Data.Color;

namespace AppFXConfigurator.Classes.Converters
{
	/// <summary>
	/// Конвертер для цвета
	/// </summary>
	[ValueConversion(typeof(Col), typeof(string))]
	public class ValueToColorConverter : IValueConverter
	{
		/// <summary>
		/// Конвертировать
		/// </summary>
		/// <param name="value">Значение</param>
		/// <param name="targetType">String</param>
		/// <param name="parameter">null</param>
		/// <param name="culture">Расположение культурной информации</param>
		/// <returns>Строковое значение цвета</returns>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Only colour data objects convert; other values give null and the binding shows
			// nothing.
			if (value == null || !(value is Col))
				return null;
			// Upper case keeps the text matching the X8 hex form used in the colour dialog.
			return (value as Col).ToWPFColorString().ToUpper();
		}
		/// <summary>
		/// Конвертировать обратно
		/// </summary>
		/// <param name="value">Значение</param>
		/// <param name="targetType">String</param>
		/// <param name="parameter">null</param>
		/// <param name="culture">Расположение культурной информации</param>
		/// <returns>null</returns>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => null;
	}
}
