using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using LightFXConfigurator.Classes.Helpers;

namespace AppFXConfigurator
{
	/// <summary>
	/// Get color window
	/// </summary>
	public partial class GetColorWindow
	{
		/// <summary>
		/// Цвет образца
		/// </summary>
		public SolidColorBrush Color { get { return (SolidColorBrush)GetValue(colorProperty); } set { SetValue(colorProperty, value); } }
		// Using a DependencyProperty as the backing store for Color.  This enables animation, styling, binding, etc...
		private static readonly DependencyProperty colorProperty = DependencyProperty.Register(nameof(Color), typeof(SolidColorBrush), typeof(GetColorWindow));

		/// <summary>
		/// Значение цвета для выбор ((CRGB) )
		/// </summary>
		public uint ColorValue { get; private set; }

		/// <summary>
		/// Конструктор (по умолчанию)
		/// </summary>
		public GetColorWindow()
		{
			InitializeComponent();
			initialize(System.Windows.Media.Brushes.Blue.ToString());
		}

		/// <summary>
		/// Конструктор (с указанием начального значения)
		/// </summary>
		/// <param name="color">Начальное значение цвета</param>
		public GetColorWindow(uint color)
		{
			InitializeComponent();
			// The initial value is shown as eight hex digits, e.g. 0xFF0000FF gives "FF0000FF".
			initialize(getHexString(color));
		}


		/// <summary>
		/// Инициализация
		/// </summary>
		/// <param name="color">Цвет</param>
		private void initialize(string color)
		{
			// Hex is chosen first so the text set next is parsed as hex.
			radioButtonHex.IsChecked = true;
			// The '#' is stripped because the text box accepts only digits and A-F.
			textboxColor.Text = color.Replace("#", "");
		}

		/// <summary>
		/// Установить цвет
		/// </summary>
		private void setColor()
		{
			// ColorValue is read as ARGB, so the alpha byte also controls the preview's
			// transparency.
			Utils.GetColorComponents(ColorValue, out byte a, out byte r, out byte g, out byte b);
			Color = new SolidColorBrush(System.Windows.Media.Color.FromArgb(a, r, g, b));
		}
		/// <summary>
		/// Обработка события KeyDown
		/// </summary>
		/// <param name="e">Аргумент события</param>
		private void processKeyDown(KeyEventArgs e)
		{
			// Digits and editing keys always pass; in decimal mode every other key is blocked.
			if ((e.Key >= Key.D0 && e.Key <= Key.D9) ||
				(e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9) ||
				e.Key == Key.Escape || e.Key == Key.Return ||
				e.Key == Key.Delete || e.Key == Key.Back)
				return;

			if (radioButtonHex.IsChecked != null && (bool)radioButtonHex.IsChecked)
			{
				// Hex mode also allows A-F; any other key is swallowed.
				if ((e.Key >= Key.A && e.Key <= Key.F))
					return;
				e.Handled = true;
				return;
			}

			if (radioButtonDec.IsChecked != null && radioButtonDec.IsChecked.Value)
				e.Handled = true;
		}
		/// <summary>
		/// Обработка изменения значения цвета пользователем
		/// </summary>
		private void processColorValueChanged()
		{
			try
			{
				if (string.IsNullOrEmpty(textboxColor.Text))
					return;

				// Decimal text is read as Int64 so values above uint.MaxValue can be detected and
				// clamped.
				var value = radioButtonHex.IsChecked == null || !(bool)radioButtonHex.IsChecked ? 
					Convert.ToInt64(textboxColor.Text) : 
					LightFXConfigurator.Classes.Helpers.Utils.ConvertHexToInt(textboxColor.Text);
				if (value < 0)
				{
					value = 0;
					textboxColor.Text = radioButtonHex.IsChecked == null || radioButtonHex.IsChecked == false ?
						value.ToString() : getHexString((uint)value);
				}
				// Example: decimal 4294967296 is clamped to 4294967295 and the text is rewritten.
				if (value > 0xFFFFFFFF)
				{
					value = 0xFFFFFFFF;
					textboxColor.Text = radioButtonHex.IsChecked == null || radioButtonHex.IsChecked == false ?
						value.ToString() : getHexString((uint)value);
				}

				// Text that cannot be parsed throws and is ignored, leaving the previous
				// ColorValue and preview.
				ColorValue = (uint)value;
				setColor();
			}
			catch { }
		}
		/// <summary>
		/// Обработка выбора формата Hex
		/// </summary>
		private void processHexChecked()
		{
			try
			{
				// On switching to hex, the text is treated as decimal; if parsing fails the text
				// stays as it is.
				if (!string.IsNullOrEmpty(textboxColor.Text))
					textboxColor.Text = getHexString(Convert.ToUInt32(textboxColor.Text));
			}
			catch { }
			textboxColor.Focus();
		}
		/// <summary>
		/// Получить HEX строку из значения
		/// </summary>
		/// <param name="value">Значение</param>
		/// <returns>HEX строка</returns>
		private string getHexString(uint value) => $"{value:X8}";
		/// <summary>
		/// Обработка выбора формата Dec
		/// </summary>
		private void processDecChecked()
		{
			try
			{
				// On switching to decimal, the current text is read as hex, e.g. "FF0000FF"
				// becomes "4278190335".
				if (!string.IsNullOrEmpty(textboxColor.Text))
					textboxColor.Text = LightFXConfigurator.Classes.Helpers.Utils.ConvertHexToInt(textboxColor.Text).ToString();
			}
			catch { }
			textboxColor.Focus();
		}


		/// <summary>
		/// Нажали кнопку OK
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">Аргументы</param>
		private void ok(object sender, RoutedEventArgs e)
		{
			DialogResult = true;
			Close();
		}
		/// <summary>
		/// Нажали кнопку "Отмена"
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">Аргументы</param>
		private void cancel(object sender, RoutedEventArgs e)
		{
			DialogResult = false;
			Close();
		}

		/// <summary>
		/// Обработка изменения значения цвета пользователем
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">Аргументы</param>
		private void colorValueChanged(object sender, TextChangedEventArgs e) => processColorValueChanged();
		/// <summary>
		/// Обработка выбора формата Hex
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">Аргументы</param>
		private void hexChecked(object sender, RoutedEventArgs e) => processHexChecked();
		/// <summary>
		/// Обработка выбора формата Dec
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">Аргументы</param>
		private void decChecked(object sender, RoutedEventArgs e) => processDecChecked();
		/// <summary>
		/// Обработка события KeyDown
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">Аргумент события</param>
		private void keyDown(object sender, KeyEventArgs e) => processKeyDown(e);
	}
}
