using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using GarriVel.GalraLix.Editor.Classes;
using GarriVel.GalraLix.Editor.Primitives;
using GarriVel.GalraLix.Editor.Properties;
using GarriVel.GalraLix.Tools;
using GarriVel.GalraLix.Tools.Classes;
using Event = LightFXConfigurator.Classes.Data.Event;
using Color = LightFXConfigurator.Classes.Data.Color;

namespace GarriVel.GalraLix.Editor.Controls
{
    /// <summary>
    /// Interaction logic for AppFXAPIConfigurationControl.xaml
    /// </summary>
    public partial class AppFXAPIConfigurationControl : UserControl
    {
        #region Members
        /// <summary>
        /// Currently selected event
        /// </summary>
        private Event selectedEvent;
        #endregion

        #region Properties

        /// <summary>
        /// Set the color picker control to be used
        /// </summary>
        public ActionColorPickerControl ColorPickerControl
        {
            // Only a setter exists, and it hands the same picker instance to both the detail view
            // and the list view, so edits made from either view go through one shared picker.
            set
            {
                this.eventControl.ActionControl = value;
                this.eventsSimpleViewControl.ActionControl = value;
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Occurs when state of the device must be changed
        /// </summary>
        public event EnabledStateChangeRequestedEventHandler EnabledStateChangeRequested;
        /// <summary>
        /// Occurs when API data must be updated to be saved later on
        /// </summary>
        public event System.Action SetAPIDataModified;
        /// <summary>
        /// Occurs when user expands/collapses the API configuration panel
        /// </summary>
        public event Action<double> SizeWasChanged;
        /// <summary>
        /// Ocurrs when an event must be restored
        /// </summary>
        public event Action<Int32> RestoreEvent;
        /// <summary>
        /// Ocurrs when an event must be refreshed
        /// </summary>
        public event Action<ViewType, Event> RefreshView;
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public AppFXAPIConfigurationControl()
        {
            // The restore buttons referenced below are created by InitializeComponent, so this
            // call must come first.
            InitializeComponent();

            //This prevents the tooltip to be hidden when the buttons are disabled
            ToolTipService.SetShowOnDisabled(this.buttonRestoreEvent, true);
            // WPF hides tooltips on disabled elements by default; the restore buttons are disabled
            // when the feature is unavailable, and their tooltip is what explains why.
            ToolTipService.SetShowOnDisabled(this.buttonRestoreAllEvents, true);
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Used to init this control
        /// </summary>
        public void InitData(CategoriesTree tree, Boolean isMissing)
        {
            // The categories control and the list view get the same tree; the list view sees one
            // flattened sequence of every event from every category.
            this.apiCategories.InitData(tree);
            this.eventsSimpleViewControl.InitData(tree.Categories.SelectMany(x => x.Events));
            // Restore buttons are configured last and depend only on isMissing, not on the tree
            // contents.
            InitializeRestoreButtons(isMissing);
        }

        /// <summary>
        /// Used to expand the control to its original height
        /// </summary>
        public void Expand()
        {
            this.expandableBorderAPI.IsOpened = true;

            // The host is told the full layout height so it can make room; Collapse reports 0
            // instead.
            OnSizeChanged(apiConfigLayout.Height);
        }

        /// <summary>
        /// Used to collapse the control
        /// </summary>
        public void Collapse()
        {
            this.expandableBorderAPI.IsOpened = false;

            OnSizeChanged(0);
        }

        /// <summary>
        /// Used to set an event as currently selected event to be edited in the configurator
        /// </summary>
        /// <param name="currentEvent">Indicate the selected event</param>
        public void SelectEventInDetailView(Event currentEvent)
        {
            // Stored even when null, so the restore-event button does nothing while no event is
            // selected.
            this.selectedEvent = currentEvent;
            
            // The colour editor and the extra-data panel (description and restore buttons) are
            // hidden for a null event and for an event with no colours, so restore-event is
            // unreachable for such events.
            this.eventControl.Visibility = currentEvent == null || currentEvent.Colors.Count == 0 ? Visibility.Collapsed : Visibility.Visible;
            this.gridEventExtraData.Visibility =currentEvent == null || currentEvent.Colors.Count == 0 ? Visibility.Collapsed : Visibility.Visible;

            // For a null event only visibility changes; the editor keeps whatever list it last
            // showed, but it is hidden.
            if (currentEvent != null)
            {
                eventControl.InitData(currentEvent);
                // The description label is hidden only for an exactly empty string; a null
                // description leaves it visible.
                this.labelEventDescription.Visibility = currentEvent.EventDescription == "" ? Visibility.Collapsed  : Visibility.Visible;
                this.textBlockEventDescrip.Text = currentEvent.EventDescription;
            }
        }

        /// <summary>
        /// Used to refresh simple view
        /// </summary>
        public void RefreshSimpleView()
        {
            this.eventsSimpleViewControl.Refresh();
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Used to initialize restore buttons
        /// </summary>
        /// <param name="isMissing"></param>
        private void InitializeRestoreButtons(Boolean isMissing)
        {
            // Both restore buttons share one enabled state: when isMissing is true neither can be
            // used.
            this.buttonRestoreEvent.IsEnabled = this.buttonRestoreAllEvents.IsEnabled = !isMissing;
            
            // The tooltip switches to a "not available" message when disabled, which is why the
            // constructor lets tooltips show on disabled buttons.
            this.buttonRestoreAllEvents.ToolTip  = isMissing ? GarriVel.GalraLix.Editor.Properties.Resources.FeatureNotAvailable : GarriVel.GalraLix.Editor.Properties.Resources.RestoreALLEventsInfo;
            this.buttonRestoreEvent.ToolTip = isMissing ? GarriVel.GalraLix.Editor.Properties.Resources.FeatureNotAvailable : GarriVel.GalraLix.Editor.Properties.Resources.RestoreEventInfo;                
        }

        /// <summary>
        /// Used to report size change
        /// </summary>
        private void OnSizeChanged(double newSize)
        {
            if (SizeWasChanged != null)
                this.SizeWasChanged(newSize);
        }
        #endregion

        #region Event handlers
        /// <summary>
        /// Triggered when the current event changes in the categories control
        /// </summary>
        /// <param name="currentEvent"></param>
        private void apiCategories_CurrentEventChanged(Event currentEvent)
        {
            SelectEventInDetailView(currentEvent);
        }
        /// <summary>
        /// Triggered when it is necessary to request the software to a new state (enabled or disbaled)
        /// </summary>
        /// <param name="enabled">indicates if the software must be enabled or not</param>
        private void enabledStateChangeRequested(Boolean enabled)
        {
            if (this.EnabledStateChangeRequested != null)
                this.EnabledStateChangeRequested(enabled);
        }
        /// <summary>
        /// Triggered when user has modified API data
        /// </summary>
        private void setAPIDataModified()
        {
            if (this.SetAPIDataModified != null)
                this.SetAPIDataModified();
        }
        /// <summary>
        /// Triggered when the currently selected action must be restored
        /// </summary>
        private void buttonRestoreEvent_Click(object sender, RoutedEventArgs e)
        {
            // No event is raised until an event has been selected, even if a handler is attached.
            if (this.RestoreEvent != null && this.selectedEvent != null)
                this.RestoreEvent(this.selectedEvent.ID);
        }
        /// <summary>
        /// Triggered when the all actions must be restored
        /// </summary>
        private void buttonRestoreAllEvents_Click(object sender, RoutedEventArgs e)
        {
            // -1 is the ID passed to request that every event be restored, as opposed to the
            // selected event's own ID.
            if (this.RestoreEvent != null)
               this.RestoreEvent(-1);
        }
        /// <summary>
        /// Triggered when detail view indicated
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void itemDetails_Selected(object sender, RoutedEventArgs e)
        {
            // Carries the list view's current selection into the categories control before
            // swapping visibility, so switching views keeps the same event selected.
            this.apiCategories.SelectEvent(this.eventsSimpleViewControl.SelectedEvent);
            this.gridListView.Visibility = Visibility.Collapsed;
            this.gridDetailView.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Triggered when simple view is indicated
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void itemList_Selected(object sender, RoutedEventArgs e)
        {
            // Mirror of the detail-view switch: the categories selection is pushed into the list
            // view first.
            this.eventsSimpleViewControl.SelectEvent(this.apiCategories.SelectedEvent);
            this.gridDetailView.Visibility = Visibility.Collapsed;
            this.gridListView.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Trigerred when an event has been modified in the simple view
        /// </summary>
        /// <param name="eventToRefresh"></param>
        private void eventsSimpleViewControl_RefreshEventData(Event eventToRefresh)
        {
            // A change made in the list view asks the host to refresh the other view, the detail
            // view, and the reverse for the detail editor below.
            OnRefreshEvent(ViewType.Detail, eventToRefresh);
        }
        /// <summary>
        /// Trigerred when an event has been modified in the detail view
        /// </summary>
        /// <param name="eventToRefresh"></param>
        private void eventControl_RefreshEventData(Event eventToRefresh)
        {
            OnRefreshEvent(ViewType.Simple, eventToRefresh);
        }
        /// <summary>
        /// Used to trigger the refresh event command
        /// </summary>
        /// <param name="viewToRefresh"></param>
        /// <param name="eventToRefresh"></param>
        private void OnRefreshEvent(ViewType viewToRefresh, Event eventToRefresh)
        {
            if (this.RefreshView != null)
                this.RefreshView(viewToRefresh, eventToRefresh);
        }
        #endregion
    }
}
