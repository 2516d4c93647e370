/*
 * A draggable gadget window. A left-button press starts a drag, and DragMoved then reports the
 * start and end positions. The inner control's Attached event is re-raised with the window as
 * sender. On load the window is hidden from the task manager, then takes its location and IsPump
 * setting from a GadgetData placed in Tag. Tag must therefore be set before the window loads.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GarriVel.ThermalControls.Controller.Classes;
using GarriVel.ThermalControls.Tools.Classes;

namespace GarriVel.ThermalControls.Controller
{
    /// <summary>
    /// Interaction logic for GadgetWindow.xaml
    /// </summary>
    public partial class GadgetWindow : Window
    {
        public delegate void DragMoveRoutedEventHandler(object sender, DragMoveRoutedEventArgs e);

        public event DragMoveRoutedEventHandler DragMoved;
        public event RoutedEventHandler Attached;

        public GadgetWindow()
        {
            InitializeComponent();
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            var oldLocation = new Point(this.Left, this.Top);
            base.OnMouseLeftButtonDown(e);
            // DragMove returns only after the button is released, so newLocation is the drop
            // point. A click without movement still raises DragMoved, with equal points.
            this.DragMove();
            var newLocation = new Point(this.Left, this.Top);
            // With no subscribers the event is null, so this check avoids a
            // NullReferenceException.
            if (this.DragMoved != null)
            {
                this.DragMoved(this, new DragMoveRoutedEventArgs(this, oldLocation, newLocation));
            }
        }

        private void control_Attached(object sender, RoutedEventArgs e)
        {
            if (this.Attached != null)
            {
                this.Attached(this, e);
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.setInvisibleToTaskManager();
            this.setLocation();
            this.setGadgetControlIsPumpProperty();
        }

        private void setInvisibleToTaskManager()
        {
            new WindowsPropertiesSetter().SetInvisibleToTaskManager(this);
        }

        private void setLocation()
        {
            var gadgetData = this.Tag as GadgetData;
            if (gadgetData == null)
                return;
            // (0,0) means no saved location and leaves the default placement. A gadget saved
            // exactly at the top-left corner is therefore not restored there.
            if (gadgetData.Location.X == 0 && gadgetData.Location.Y == 0)
                return;
            this.Left = gadgetData.Location.X;
            this.Top = gadgetData.Location.Y;
        }

        private void setGadgetControlIsPumpProperty()
        {
            var gadgetData = this.Tag as GadgetData;
            if (gadgetData == null)
                return;
            control.IsPump = gadgetData.IsPump;
        }

    }
}
