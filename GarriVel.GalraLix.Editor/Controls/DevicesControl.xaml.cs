/*
 * A WPF control that shows a device list with a label and a sync checkbox, and turns list
 * selection and checkbox changes into its own DeviceSelectedChanged and SyncChanged events
 * carrying the chosen Device or the new checked value.
 */
namespace GarriVel.GalraLix.Editor.Controls
{
    using System.Windows;
    using System.Windows.Controls;
    using GarriVel.GalraLix.Tools;

    public partial class DevicesControl : UserControl
    {
        public DevicesControl()
        {
            InitializeComponent();
        }

        public bool Sync
        {
            // An indeterminate (null) checkbox reads as false.
            get { return checkBoxSyncDevices.IsChecked == null ? false : checkBoxSyncDevices.IsChecked.Value; }
            set
            {
                // Because null reads as false, setting false on an indeterminate box returns early
                // and leaves it indeterminate.
                if (this.Sync == value) return;
                checkBoxSyncDevices.IsChecked = value;
            }
        }

        public void SetLabel(string text)
        {
            this.labelDevices.Content = text;
        }

        public void SetData(Devices devs)
        {
            listboxDevices.ItemsSource = devs;
        }

        public void SelectDeviceIndex(int index)
        {
            listboxDevices.SelectedIndex = index;
        }

        public event DeviceSelectedChangedEventHandler DeviceSelectedChanged;
        public event SyncChangedEventHandler SyncChanged;

        private void onDeviceSelectedChanged()
        {
            // SelectedIndex is -1 when nothing is selected, so clearing the selection raises no
            // event.
            if (DeviceSelectedChanged == null || listboxDevices.SelectedIndex == -1) return;
            
            // The cast expects list items to be Device objects, as bound through SetData.
            DeviceSelectedChanged((Device)listboxDevices.Items[listboxDevices.SelectedIndex]);
        }

        private void onSyncChanged()
        {
            // An indeterminate checkbox raises nothing.
            if (SyncChanged != null && checkBoxSyncDevices.IsChecked != null)
            {
                SyncChanged(checkBoxSyncDevices.IsChecked.Value);
            }
        }

        private void listboxDevices_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            onDeviceSelectedChanged();
        }

        private void checkBoxSyncDevices_CheckedChange(object sender, RoutedEventArgs e)
        {
            onSyncChanged();
        }
    }
}
