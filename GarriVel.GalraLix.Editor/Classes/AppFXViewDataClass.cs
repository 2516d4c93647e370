/*
 * Holds an app's config-file name, display name and image, plus a missing flag that raises
 * PropertyChanged whenever it actually changes, so bound views can follow it while the starting
 * value stays fixed in WasOriginallyMissing.
 */
using System.Windows.Media.Imaging;

namespace GarriVel.GalraLix.Editor.Classes
{
    /// <summary>
    /// Holds the data that is needed when an AppFX is selected
    /// in the AppFX screen.
    /// </summary>
    public class AppFXViewDataClass : AppFXViewData, System.ComponentModel.INotifyPropertyChanged
    {       
        #region Fields

        /// <summary>
        /// Backing value for IsMissing; because it is public, writing it directly skips the change
        /// notification.
        /// </summary>
        public bool isMissing;

        #endregion

        #region Public Properties
        // "AlarmX.exe"
        public string NameInConfigFile { get; private set; }

        // "AlarmX"
        public string AppName { get; private set; }

        public BitmapImage AppImage { get; private set; }

        public bool IsMissing
        {
            get
            {
                return this.isMissing;
            }
            set
            {
                // Setting the same value again raises no event.
                if (this.isMissing != value)
                {
                    // Property is actually changing
                    this.isMissing = value;
                    this.onPropertyChanged("IsMissing");
                }
            }
        }

        /// <summary>
        /// Was this AppFX originally listed as "IsMissing"?
        /// </summary>
        public bool WasOriginallyMissing { get; private set; }

        #endregion

        #region Constructors

        public AppFXViewDataClass(string nameInConfigFile, string name, BitmapImage img, bool isMissing)
        {
            this.NameInConfigFile = nameInConfigFile;
            this.AppName = name;
            this.AppImage = img;
            // No handler can be attached yet inside the constructor, so this raises nothing
            // observable.
            this.IsMissing = isMissing;
            // Kept unchanged afterwards, so later toggles of IsMissing can be compared with the
            // loaded state.
            this.WasOriginallyMissing = isMissing;
        }

        #endregion

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        private void onPropertyChanged(string propertyName)
        {
            // With no subscribers the event is null and nothing is raised.
            if (this.PropertyChanged != null) 
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
