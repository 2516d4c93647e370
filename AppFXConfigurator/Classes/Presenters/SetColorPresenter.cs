namespace AppFXConfigurator.Classes.Presenters
{
	/// <summary>
	/// Представление для выбора цвета
	/// </summary>
	public class SetColorPresenter : ISetColorPresenter
	{
		/// <summary>
		/// Окно выбора цвета
		/// </summary>
		private GetColorWindow window;

		/// <summary>
		/// Цвет (CRGB)
		/// </summary>
		public uint Color => window?.ColorValue ?? 0;

		/// <summary>
		/// Получить цвет (по умолчаню синий)
		/// </summary>
		/// <returns>Была ли операция отменена (false) или нет (true)</returns>
		public bool GetColor() => GetColor(0xFF0000FF);
		/// <summary>
		/// Получить цвет (из передаваемого параметра)
		/// </summary>
		/// <param name="color">Цвет (CRGB)</param>
		/// <returns>Была ли операция отменена (false) или нет (true)</returns>
		public bool GetColor(uint color)
		{
			// A new window is created on each call, and Color reads the last window's value even
			// after a cancel.
			window = new GetColorWindow(color);
			var result = window.ShowDialog();
			// Closing the window without OK or Cancel leaves the result null, which counts as
			// cancelled.
			return result == null ? false : result.Value;
		}
	}
}
