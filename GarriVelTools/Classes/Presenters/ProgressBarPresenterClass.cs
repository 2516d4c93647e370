using System.Windows;
using GarriVel.Tools.Controls;

namespace GarriVel.Tools.Classes.Presenters
{
    public class ProgressBarPresenterClass : ProgressBarPresenter
    {
        private readonly CustomProgressBar progressBar;

        public ProgressBarPresenterClass(CustomProgressBar progressBar)
        {
            this.progressBar = progressBar;
        }

        public void ShowProgressBar(string text, int minimum, int maximum)
        {
            progressBar.Text = text;
            progressBar.Bar.Minimum = minimum;
            progressBar.Bar.Maximum = maximum;
            progressBar.Bar.Value = minimum;
            progressBar.Visibility = Visibility.Visible;
        }

        public void SetValue(int value)
        {
            progressBar.Bar.Value = value;
        }

        public void CloseProgressBar()
        {
            progressBar.Visibility = Visibility.Collapsed;
        }
    }
}
