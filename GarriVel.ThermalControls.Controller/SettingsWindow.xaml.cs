using System.Windows;
using GarriVel.ThermalControls.Tools.Classes;

namespace GarriVel.ThermalControls.Controller
{
    /// <summary>
    /// Edits the controller's settings: start with Windows, sample interval, temperature unit. Data holds
    /// the edited settings once the dialog closed with Ok.
    /// </summary>
    public partial class SettingsWindow : Window
    {
        public SettingsWindow(SettingsData data)
        {
            InitializeComponent();
            Data = data;
            checkBoxStartup.IsChecked = !data.ManualStartup;
            sliderInterval.Value = data.PollingInterval;
            radioCelsius.IsChecked = data.TemperatureInCelsius;
            radioFahrenheit.IsChecked = !data.TemperatureInCelsius;
        }

        public SettingsData Data { get; private set; }

        private void buttonOk_Click(object sender, RoutedEventArgs e)
        {
            Data = new SettingsData
            {
                ManualStartup = checkBoxStartup.IsChecked != true,
                PollingInterval = (int)sliderInterval.Value,
                TemperatureInCelsius = radioCelsius.IsChecked == true
            };
            DialogResult = true;
        }
    }
}
