/*
 * Holds one option caption with an enabled flag, and raises PropertyChanged when that flag changes
 * so bound views can follow it.
 */
using System.ComponentModel;

namespace GarriVel.GalraLix.Editor.Classes
{
    public class OptionIsEnabledClass : OptionIsEnabled, INotifyPropertyChanged
    {
        private bool isEnabled;

        public string Option { get; private set; }
        public bool IsEnabled
        {
            get { return isEnabled; }
            set
            {
                // Assigning the current value returns early, so no change event fires for a set
                // that changes nothing.
                if (isEnabled == value)
                    return;

                isEnabled = value;
                OnPropertyChanged("IsEnabled");
            }
        }

        public OptionIsEnabledClass(string option, bool isEnabled)
        {
            Option = option;
            IsEnabled = isEnabled;
        }

        #region INotifyPropertyChanged implementation
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            // With no subscribers the event is null, so this check keeps the raise from throwing.
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
