namespace AppFXConfigurator
{
	/// <summary>
	/// Application
	/// </summary>
	public partial class App
	{
	}
}
