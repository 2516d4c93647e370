using System;
using System.Globalization;
using System.Windows.Data;

namespace AppFXConfigurator.Classes.Converters
{
	/// <summary>
	/// Конвертер который разрешает/запрещает удаление цветов
	/// </summary>
	[ValueConversion(typeof(int), typeof(bool))]
	public class CanRemoveColorConverter : IValueConverter
	{
		/// <summary>
		/// Конвертировать
		/// </summary>
		/// <param name="value">Значение</param>
		/// <param name="targetType">Boolean</param>
		/// <param name="parameter">null</param>
		/// <param name="culture">Расположение культурной информации</param>
		/// <returns>Можно ли удалить цвет</returns>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Anything other than an int gives null, not false, so the binding falls back to its
			// own default.
			if (value == null || !(value is int))
				return null;

			// Removal is allowed whenever something is selected, meaning the index is not -1.
			return ((int)value != -1);
		}
		/// <summary>
		/// Конвертировать обратно
		/// </summary>
		/// <param name="value">Значение</param>
		/// <param name="targetType">Int32</param>
		/// <param name="parameter">null</param>
		/// <param name="culture">Расположение культурной информации</param>
		/// <returns>null</returns>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => null;
	}
}
