using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GarriVel.GalraLix.Tools;
using GarriVel.GalraLix.Tools.Classes;
using LightFXAction = GarriVel.GalraLix.Tools.Action;
using WpfColor = System.Windows.Media.Color;
using Color = LightFXConfigurator.Classes.Data.Color;
using Event = LightFXConfigurator.Classes.Data.Event;

namespace GarriVel.GalraLix.Editor.Controls
{
    /// <summary>
    /// Interaction logic for EventsControl.xaml
    /// </summary>
    public partial class EventsControl : UserControl
    {
        #region Members

        /// <summary>
        /// Color picker control used to defined actions
        /// </summary>
        private ActionColorPickerControl actionControl;
        /// <summary>
        /// Current loaded event
        /// </summary>
        private Event currentEvent;
        /// <summary>
        /// Indicate if changes were accepted or not in the color picker control
        /// </summary>
        private ChangesStatus changesWereAccepted;
        #endregion

        /// <summary>
        /// Used for the action rectangle double click command
        /// </summary>
        public static readonly RoutedUICommand RectangleDoubleClickCommand = new RoutedUICommand("RectangleDoubleClickCommand", "RectangleDoubleClickCommand", typeof(EventsControl));

        #region Properties
        /// <summary>
        /// Set the color picker control to be used (The owned one OR the one in the overview)
        /// </summary>
        public ActionColorPickerControl ActionControl
        {
            // Each assignment adds another ButtonPressed handler; the previous picker's
            // subscription is never removed, so replacing the picker leaves the old one still
            // signalling this control.
            set
            {
                this.actionControl = value;
                this.actionControl.ButtonPressed += actionControl_ButtonPressed;
            }
            get { return this.actionControl; }
        }
        #endregion

        #region Events
        /// <summary>
        /// Occurs when the enabled state of the software must be changed
        /// </summary>
        public event EnabledStateChangeRequestedEventHandler EnabledStateChangeRequested;
        /// <summary>
        /// Occurs when API data must be updated to be saved later on
        /// </summary>
        public event System.Action SetAPIDataModified;
        /// <summary>
        /// Occurs when an event must be refreshed
        /// </summary>
        public event Action<Event> RefreshEventData;
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public EventsControl()
        {
            InitializeComponent();

            // In the designer no command binding is registered, so double-clicks do nothing there.
            if (ApplicationSettings.IsInDesignMode)
                return;

            // The XAML rectangles raise this command on left double-click, passing their bound
            // colour item as the parameter.
            this.CommandBindings.Add(new CommandBinding(RectangleDoubleClickCommand, ExecuteBondDoubleClicked));
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Used to clear data in this control
        /// </summary>
        public void ClearData()
        {
            this.listboxActions.ItemsSource = null;
        }

        /// <summary>
        /// Used to initialize data to be displayed
        /// </summary>
        /// <param name="currentEvent"></param>
        public void InitData(Event currentEvent)
        {
            // Clearing first forces the list box to rebuild its items even when the same Colors
            // collection is assigned again.
            ClearData();
            this.listboxActions.ItemsSource = currentEvent.Colors;
            this.currentEvent = currentEvent;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Used to process a double click event
        /// </summary>
        /// <param name="color"></param>
        private void processDoubleClick(Color color)
        {
            // Unpacks a packed ARGB value, e.g. 0xFF10A0C0 gives A=255, R=0x10, G=0xA0, B=0xC0.
            WpfColor wpfColor = new WpfColor()
            {
                A = Convert.ToByte(color.Value >> 24),
                R = Convert.ToByte(color.Value >> 16 & 0xFF),
                G = Convert.ToByte(color.Value >> 8 & 0xFF),
                B = Convert.ToByte(color.Value & 0xFF)
            };
            // The picker is driven through a pulse action with a black second colour; only Color1
            // is read back, the other settings are fixed placeholders for the picker.
            LightFXAction actionToPass = new LightFXAction(-1, ActionEnum.Pulse, wpfColor, System.Windows.Media.Color.FromArgb(255, 0, 0, 0), 100, DurationEnum.Medium_Long_4s);

            LightFXAction actionReturned = getColor(actionToPass);
            if (actionReturned != null)
            {
                // The visual container is needed so the rectangle's Fill binding can be refreshed
                // by hand, because setting Value here does not by itself update the display.
                ListBoxItem item = this.listboxActions.ItemContainerGenerator.ContainerFromItem(color) as ListBoxItem;
                if (item == null)
                    return;
                FrameworkElement frameworkElement = Utils.GetDescendantByName(item, "Color");
                if (frameworkElement == null)
                    return;
                // Value is written only after the container and the rectangle are found; if either
                // lookup fails the chosen colour is discarded.
                color.Value = (uint)Utils.ConvertHexToInt(actionReturned.Color1.ToString());
                frameworkElement.GetBindingExpression(System.Windows.Shapes.Shape.FillProperty).UpdateTarget();
                OnSetAPIDataModified();
                OnRefreshEventData(this.currentEvent);
            }
        }

        /// <summary>
        /// Used to get a new action in the color picker
        /// </summary>
        /// <param name="action"></param>
        /// <returns></returns>
        private LightFXAction getColor(LightFXAction action)
        {
            DoEventsService doEventSrv = new DoEventsService();
            // The picker edits a duplicate, so the original action changes only when the user
            // accepts.
            LightFXAction copyAction = action.Duplicate();
            actionControl.Mode = WorkingMode.Simple;
            actionControl.IsEnabled = true;
            actionControl.SetData(copyAction,true,false,false,true,false);
            
            // The host is asked to disable the rest of the UI while the picker is modal, and to
            // re-enable it after the loop.
            OnEnabledStateChangeRequested(false);
            changesWereAccepted = ChangesStatus.None;
            this.actionControl.Visibility = Visibility.Visible;
            // Pumps the message loop until actionControl_ButtonPressed sets an accepted or
            // rejected status; this blocks the caller without blocking the UI thread.
            while (changesWereAccepted == ChangesStatus.None)
            {
                doEventSrv.Do();
            }
            OnEnabledStateChangeRequested(true);
            if (changesWereAccepted == ChangesStatus.AcceptedChanges)
            {
                // Intensity is forced to 100 regardless of what the copy holds.
                action.SetData(copyAction.Type, copyAction.Color1, copyAction.Color2, 100, copyAction.Duration);
            }
            else
                action = null;
            actionControl.IsEnabled = false;
            // Reset so that a later button press with no pending edit leaves the status at None
            // once the next edit starts.
            changesWereAccepted = ChangesStatus.None;
            return action;
        }
        #endregion

        #region Event handler
        /// <summary>
        /// Used to raise the enabled state change requested event
        /// </summary>
        private void OnEnabledStateChangeRequested(Boolean enabled)
        {
            if (EnabledStateChangeRequested != null)
                EnabledStateChangeRequested(enabled);
        }
        /// <summary>
        /// Used to raise the api data modified event
        /// </summary>
        private void OnSetAPIDataModified()
        {
            if (SetAPIDataModified != null)
                SetAPIDataModified();
        }

        /// <summary>
        /// Trigerred when an event must be refreshed
        /// </summary>
        ///<param name="selectedEvent"></param>
        private void OnRefreshEventData(Event selectedEvent)
        {
            if (RefreshEventData != null)
                RefreshEventData(selectedEvent);
        }
        /// <summary>
        /// Used to process actions changes
        /// </summary>
        /// <param name="accepted"></param>
        private void actionControl_ButtonPressed(Boolean accepted)
        {
            // Ends the wait loop in getColor by moving the status away from None.
            changesWereAccepted = accepted == true ? ChangesStatus.AcceptedChanges : ChangesStatus.RejectedChanges;
        }
        /// <summary>
        /// Executed when the action rectangle is double clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void ExecuteBondDoubleClicked(object sender, ExecutedRoutedEventArgs e)
        {
            // A parameter that is not a colour item becomes null here.
            processDoubleClick(e.Parameter as Color);
        }
        #endregion
    }
}
