using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using GarriVel.ThermalControls.Controller.Classes;
using GarriVel.ThermalControls.Controller.Presenters;

namespace GarriVel.ThermalControls.Controller.Views
{
    /// <summary>
    /// User control view for ThermalDataToolTipControl.
    /// </summary>
    public partial class ThermalDataToolTipControl : UserControl, ThermalDataToolTipView, INotifyPropertyChanged
    {
        #region Properties
        /// <summary>
        /// Presenter accessor.
        /// </summary>
        public ThermalDataToolTipPresenter Presenter { get; set; }

        //Collection of ThermalDataToolTip sensor items.
        private ObservableCollection<ThermalDataToolTip> _sensors;
        public ObservableCollection<ThermalDataToolTip> Sensors
        {
            get
            {
                return _sensors;
            }
            set
            {
                _sensors = value;
                // Assigning ItemsSource directly stands in for change notification, so only a new
                // collection needs this setter; adds and removes on the same collection reach the
                // list on their own.
                itemsControlSensors.ItemsSource = _sensors;
            }
        }

        //Collection of ThermalDataToolTip fan items.
        private ObservableCollection<ThermalDataToolTip> _fans;
        public ObservableCollection<ThermalDataToolTip> Fans
        {
            get
            {
                return _fans;
            }
            set
            {
                _fans = value;
                // Same as Sensors: replacing the collection rebinds the fan list, and changes made
                // in place show without it.
                itemsControlFans.ItemsSource = _fans;
            }
        }

        //Determines if sensors are visible.
        private bool isSensorsVisible;
        public bool IsSensorsVisible
        {
            get
            {
                return isSensorsVisible;
            }
            set
            {
                isSensorsVisible = value;
                // The XAML binds this flag by ElementName, and a plain CLR property is only
                // re-read when this event fires, so skipping it leaves the panel's visibility
                // stale.
                onPropertyChanged("IsSensorsVisible");
            }
        }

        //Determines if fans are visible.
        private bool isFansVisible;
        public bool IsFansVisible
        {
            get
            {
                return isFansVisible;
            }
            set
            {
                isFansVisible = value;
                onPropertyChanged("IsFansVisible");
            }
        }

        //Determines if default tool tip title is visible.
        private bool isDefaultToolTipVisible;
        public bool IsDefaultToolTipVisible
        {
            get
            {
                return isDefaultToolTipVisible;
            }
            set
            {
                isDefaultToolTipVisible = value;
                onPropertyChanged("IsDefaultToolTipVisible");
            }
        }
        #endregion


        #region EventHandlers
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// OnPropertyChanged handler.
        /// </summary>
        /// <param name="propertyName"></param>
        private void onPropertyChanged( string propertyName )
        {
            //Raise event if not null.
            if ( PropertyChanged != null )
                PropertyChanged.Invoke( this, new PropertyChangedEventArgs( propertyName ) );
        }
        #endregion


        #region Member Functions
        /// <summary>
        /// User control constructor.
        /// </summary>
        public ThermalDataToolTipControl()
        {
            // Must run before Sensors or Fans is set, because their setters use the named
            // ItemsControls created here.
            InitializeComponent();
        }
        #endregion

        public void Refresh(bool showDefaultToolTipTitle = false)
        {
            // Presenter must be assigned before calling this, otherwise it throws
            // NullReferenceException.
            Presenter.Refresh();
            // The presenter shows the title when there are no readings; the caller can ask for it too.
            if ( showDefaultToolTipTitle )
                IsDefaultToolTipVisible = true;
        }
    }
}
