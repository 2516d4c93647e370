using System.ComponentModel;
using System.Windows.Media;

namespace GarriVel.CommandCenter.Tools
{
    /// <summary>
    /// One keypad bank: its name and the colour its keys light in.
    /// </summary>
    public class BankData : INotifyPropertyChanged
    {
        private SolidColorBrush color;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Name { get; set; }

        public SolidColorBrush Color
        {
            get { return color; }
            set
            {
                color = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("Color"));
                }
            }
        }
    }

    /// <summary>
    /// Watches the stored bank colours; BankColorChanged is raised when another program changes them.
    /// </summary>
    public interface BankColorSentinel
    {
        event System.Action BankColorChanged;

        void Start();
        void Stop();
    }
}
