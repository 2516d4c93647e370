/*
 * A WPF view that shows sensors and fans in two item lists and passes user actions to a
 * ThermalDataSelectionPresenter. Checking or unchecking an item sends that item's ID to the
 * presenter to create or clean its registry entry, and Init and Refresh just delegate. Presenter
 * must be assigned before any of these run, because none of them checks it for null.
 */
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows;
using GarriVel.ThermalControls.Controller.Classes;
using GarriVel.ThermalControls.Controller.Presenters;
using GarriVel.ThermalControls.Domain;
using GarriVel.ThermalControls.Domain.Classes;

namespace GarriVel.ThermalControls.Controller.Views
{
    public partial class ThermalDataSelectionControl : ThermalDataSelectionView
    {
        private ObservableCollection<ThermalDataExtended> _sensors;
        private ObservableCollection<ThermalDataExtended> _fans;

        public ThermalDataSelectionPresenter Presenter { get; set; }

        public ObservableCollection<ThermalDataExtended> Sensors
        {
            get { return _sensors; }
            // Assigning a new collection also rebinds itemsControlSensors; changes inside the same
            // collection reach the list through ObservableCollection notifications.
            set
            {
                _sensors = value;
                itemsControlSensors.ItemsSource = _sensors;
            }
        }

        public ObservableCollection<ThermalDataExtended> Fans
        {
            get { return _fans; }
            // Same rebinding as Sensors, for itemsControlFans.
            set
            {
                _fans = value;
                itemsControlFans.ItemsSource = _fans;
            }
        }


        private readonly ThermalMonitorHolder thermalMonitorHolder = ObjectFactory.NewThermalMonitorHolder();

        #region ControlPanel UI Member

        public ThermalDataSelectionControl()
        {
            InitializeComponent();
        }

        #endregion

        private void checkedListBoxItemSensorFan_Checked(object sender, RoutedEventArgs e)
        {
            // Events from anything but a check box whose Tag holds a ThermalDataExtended are
            // ignored.
            CheckBox checkListBoxItem = sender as CheckBox;
            if (checkListBoxItem == null)
                return;

            ThermalDataExtended wrapper = checkListBoxItem.Tag as ThermalDataExtended;
            if (wrapper == null)
                return;

            Presenter.CreateSensorFanRegistryEntry(wrapper.ID); 
        }

        private void checkedListBoxItemSensorFan_Unchecked(object sender, RoutedEventArgs e)
        {
            // Uses the same guards as the Checked handler, but the entry is cleaned instead of
            // created.
            CheckBox checkListBoxItem = sender as CheckBox;
            if (checkListBoxItem == null)
                return;

            ThermalDataExtended wrapper = checkListBoxItem.Tag as ThermalDataExtended;
            if (wrapper == null)
                return;

            Presenter.CleanSensorFanRegistryEntry(wrapper.ID); 
        }

        public void Init()
        {
           Presenter.Init();
        }

        public void Refresh()
        {
            Presenter.Refresh();
        }


        /// <summary>
        /// Explicit implementation that exposes UIElement.IsVisible through the view interface.
        /// </summary>
        bool ThermalDataSelectionView.IsVisible
        {
            get { return IsVisible; }
        }
    }
}
