using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using GarriVel.ThermalControls.App.Helpers;
using GarriVel.ThermalControls.Domain;

namespace GarriVel.ThermalControls.App.Controls
{
    /// <summary>
    /// A desktop gadget's face: the name and live reading of the fan or sensor in DataContext (a
    /// ThermalStatusInformation or ThermalControlInformation); a pump shows whether it runs. Its dock
    /// button raises Attached.
    /// </summary>
    public partial class GadgetControl : UserControl
    {
        public static readonly DependencyProperty IsPumpProperty = DependencyProperty.Register("IsPump", typeof(bool), typeof(GadgetControl), new PropertyMetadata(false, (d, e) => ((GadgetControl)d).showValue()));

        public static readonly RoutedEvent AttachedEvent = EventManager.RegisterRoutedEvent("Attached", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(GadgetControl));

        private ThermalValue thermalValue;

        public GadgetControl()
        {
            InitializeComponent();
            DataContextChanged += (sender, e) => attach();
        }

        public bool IsPump
        {
            get { return (bool)GetValue(IsPumpProperty); }
            set { SetValue(IsPumpProperty, value); }
        }

        public event RoutedEventHandler Attached
        {
            add { AddHandler(AttachedEvent, value); }
            remove { RemoveHandler(AttachedEvent, value); }
        }

        private void attach()
        {
            if (thermalValue != null)
            {
                thermalValue.PropertyChanged -= thermalValue_PropertyChanged;
            }

            var status = DataContext as ThermalStatusInformation;
            var control = DataContext as ThermalControlInformation;
            string id = status != null ? status.ID : control != null ? control.ID : null;
            thermalValue = status != null ? status.ThermalValue : control != null ? control.ThermalValue : null;
            textBlockName.Text = id == null ? string.Empty : ThermalHelper.ThermalNameResourceString(id);

            if (thermalValue != null)
            {
                thermalValue.PropertyChanged += thermalValue_PropertyChanged;
            }

            showValue();
        }

        private void thermalValue_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            showValue();
        }

        private void showValue()
        {
            if (thermalValue == null)
            {
                textBlockValue.Text = string.Empty;
                return;
            }

            double rpm;
            textBlockValue.Text = IsPump && double.TryParse(thermalValue.Value, out rpm)
                ? ThermalHelper.ThermalValuePumpText(rpm)
                : ThermalHelper.ThermalValueFormattedText(thermalValue.Value, thermalValue.MeasurementUnit);
        }

        private void buttonAttach_Click(object sender, RoutedEventArgs e)
        {
            RaiseEvent(new RoutedEventArgs(AttachedEvent, this));
        }
    }
}
