using System.Windows;
using System.Windows.Controls;

namespace GarriVel.Tools.Controls
{
    /// <summary>
    /// A progress bar with a caption over it; hidden until shown by a ProgressBarPresenter.
    /// </summary>
    public class CustomProgressBar : Grid
    {
        private readonly ProgressBar bar = new ProgressBar { Height = 18 };
        private readonly TextBlock caption = new TextBlock { HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };

        public CustomProgressBar()
        {
            Children.Add(bar);
            Children.Add(caption);
            Visibility = Visibility.Collapsed;
        }

        public string Text
        {
            get { return caption.Text; }
            set { caption.Text = value; }
        }

        public ProgressBar Bar
        {
            get { return bar; }
        }
    }
}
