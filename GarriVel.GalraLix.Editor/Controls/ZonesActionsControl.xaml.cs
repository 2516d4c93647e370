/*
 * Hosts two side-by-side list views over one sorted copy of the zone list: one column of zone
 * buttons and one column of per-zone horizontal action lists, kept aligned by index and by
 * vertical scroll position. Selection moves through focus and checked state. Focusing a zone or
 * action radio button checks it, unchecks the previously remembered one, and records the current
 * zone and action in fields. Those fields drive adding, editing, deleting, cutting, copying and
 * pasting actions. Editing opens the attached color picker and pumps the dispatcher until it
 * reports accept or cancel. Every data change marks the zones as modified and raises events so the
 * host can refresh colors and state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using GarriVel.GalraLix.Editor.Properties;
using GarriVel.GalraLix.Tools;
using GarriVel.GalraLix.Tools.Classes;
using GarriVel.Tools;
using Action = GarriVel.GalraLix.Tools.Action;

namespace GarriVel.GalraLix.Editor.Controls
{
    /// <summary>
    /// Interaction logic for ZonesActionsControl.xaml
    /// </summary>
    public partial class ZonesActionsControl : UserControl
    {
        #region Constants and Fields

        /// <summary>
        /// Sorted copy of the zones passed to InitData; it is also the DataContext, so both list
        /// boxes show these zones in the same order.
        /// </summary>
        private Zones zones;

        /// <summary>
        /// Scroll viewer inside the zones list, located by name after the data is set; it is
        /// scrolled in step with actionsScrollViewer.
        /// </summary>
        private ScrollViewer zonesScrollViewer;

        /// <summary>
        /// Scroll viewer inside the actions list, the partner of zonesScrollViewer for scroll
        /// synchronisation.
        /// </summary>
        private ScrollViewer actionsScrollViewer;

        /// <summary>
        /// Set when this control scrolls one viewer to match the other, so the next generator
        /// status event clears it instead of reselecting the zone.
        /// </summary>
        private bool scrolling;

        /// <summary>
        /// Zone radio button currently checked, kept so it can be unchecked when another zone
        /// button is checked.
        /// </summary>
        private RadioButton lastZoneChecked;

        /// <summary>
        /// Action radio button currently checked; null means no action is selected, which disables
        /// cut and copy and lets the generator handler select the first action.
        /// </summary>
        private RadioButton lastActionChecked;

        /// <summary>
        /// Zone whose buttons were last focused; add, edit, delete and paste act on it.
        /// </summary>
        private Zone lastZone;

        /// <summary>
        /// While true, selecting an action is deferred until the horizontal list has generated the
        /// container for the new item.
        /// </summary>
        private bool addingAction;

        /// <summary>
        /// Horizontal action list waiting for its containers during an add; paired with
        /// temporalIndexAction.
        /// </summary>
        private ListBox temporalHorizontalActions;

        /// <summary>
        /// Tempo from InitData, stamped on every new, edited or pasted action.
        /// </summary>
        private int themeTempo;

        /// <summary>
        /// Index to select once the deferred horizontal list is ready; -1 means nothing is pending.
        /// </summary>
        private int temporalIndexAction = -1;

        /// <summary>
        /// Editor used by getActionData; its ButtonPressed event is what ends the wait loop there.
        /// </summary>
        private ActionColorPickerControl actionControl;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ZonesActionsControl"/> class.
        /// </summary>
        public ZonesActionsControl()
        {
            // The flag is raised before any layout so the first scroll pass equalises row widths.
            this.NeedSetMinWidth = true;
            this.InitializeComponent();
            // Must follow InitializeComponent, because it subscribes to generators of list boxes
            // that the generated code creates.
            this.initEventForContainersGenerators();
            this.initClipboardAndCommands();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets a value indicating whether is add actions allowed.
        /// </summary>
        /// <value>
        /// <c>true</c> if is add actions allowed; otherwise, <c>false</c>.
        /// </value>
        public bool AllowAddActions;

        /// <summary>
        /// Gets a value indicating whether is delete actions allowed.
        /// </summary>
        /// <value>
        /// <c>true</c> if is delete actions allowed; otherwise, <c>false</c>.
        /// </value>
        public bool AllowDeleteActions;

        /// <summary>
        /// Gets a value indicating whether is change actions allowed.
        /// </summary>
        /// <value>
        /// <c>true</c> if is change actions allowed; otherwise, <c>false</c>.
        /// </value>
        public bool AllowChangeActions;

        /// <summary>
        /// None while the editor is open; actionControl_ButtonPressed sets it to Accepted or
        /// Canceled, which ends the loop in getActionData.
        /// </summary>
        private ChangesStatus changesWereAccepted;

        /// <summary>
        /// Registered without metadata, so its default is Visible, the first Visibility value.
        /// </summary>
        private static readonly DependencyProperty UITextVisibilityProperty = DependencyProperty.Register(
            "UITextVisibility", typeof(Visibility), typeof(ZonesActionsControl));

        /// <summary>
        /// Gets or sets a value indicating whether UI text visibility.
        /// </summary>
        /// <value>The UI text visibility.</value>
        public Visibility UITextVisibility
        {
            get
            {
                return (Visibility)this.GetValue(UITextVisibilityProperty);
            }

            set
            {
                this.SetValue(UITextVisibilityProperty, value);
            }
        }

        /// <summary>
        /// Defaults to true through the metadata.
        /// </summary>
        private static readonly DependencyProperty allowChangeLoopProperty = DependencyProperty.Register(
            "AllowChangeLoop", typeof(bool), typeof(ZonesActionsControl), new PropertyMetadata(true));

        /// <summary>
        /// Gets or sets a value indicating whether AllowChangeLoop.
        /// </summary>
        /// <value><c>true</c> if the loop may be changed; otherwise, <c>false</c>.</value>
        public bool AllowChangeLoop
        {
            get
            {
                return (bool)this.GetValue(allowChangeLoopProperty);
            }

            set
            {
                this.SetValue(allowChangeLoopProperty, value);
            }
        }

        /// <summary>
        /// Gets SelectedZone.
        /// </summary>
        /// <value>The selected.</value>
        public Zone SelectedZone
        {
            // The zone last chosen through its button, or null before any selection or after
            // ClearData.
            get
            {
                return this.lastZone;
            }
        }

        /// <summary>
        /// True when the last width pass found rows without containers or with zero width, so row
        /// widths still need equalising.
        /// </summary>
        public bool NeedSetMinWidth { get; private set; }

        public ActionColorPickerControl ActionControl
        {
            get
            {
                return this.actionControl;
            }

            // Subscribing here is what lets getActionData learn whether the user accepted or
            // canceled.
            set
            {
                this.actionControl = value;
                this.actionControl.ButtonPressed += new ButtonPressedEventHandler(this.actionControl_ButtonPressed);
            }
        }
        #endregion

        #region Delegates and Events

        /// <summary>
        /// Occurs when [zone color changed].
        /// </summary>
        /// <value>The zone color changed.</value>
        public event ZoneColorChangedEventHandler ZoneColorChanged;

        /// <summary>
        /// Occurs when [selected zone changed].
        /// </summary>
        /// <value>The selected zone changed.</value>
        public event SelectedZoneChangedEventHandler SelectedZoneChanged;

        /// <summary>
        /// Occurs when [selected zone actions changed].
        /// </summary>
        /// <value>The selected zone actions changed.</value>
        public event SelectedZoneActionsChangedEventHandler SelectedZoneActionsChanged;

        /// <summary>
        /// Occurs when [PPS colors changed].
        /// </summary>
        /// <value>The PPS colors changed.</value>
        public event PPSColorsChangedEventHandler PPSColorsChanged;

        /// <summary>
        /// Occurs when [enabled state change requested].
        /// </summary>
        /// <value>The enabled state change requested.</value>
        public event EnabledStateChangeRequestedEventHandler EnabledStateChangeRequested;

        #endregion

        #region Public Methods

        /// <summary>
        /// Handles the Click event of the AddAction 
        /// </summary>
        public void AddAction()
        {
            // AddAction does not consult AllowAddActions; that flag only gates paste in this
            // control.
            if (this.lastZone == null || this.actionControl == null)
            {
                return;
            }

            // Opens the editor with a new default action; null means the user canceled.
            Action action = this.getActionData(null);
            if (action == null)
            {
                return;
            }

            this.insertActionSteps(action, -1);
        }

        /// <summary>
        /// Adds the action to the current zone, at the end when position is -1 or at position
        /// otherwise, then selects it and raises the change events. For example, a paste with the
        /// action at index 2 checked passes 3, so the copy lands right after it.
        /// </summary>
        private void insertActionSteps(Action action, int position)
        {
            int index = 0;
            if (position == -1)
            {
                // add at the end
                this.lastZone.Actions.Add(action);
                if (this.lastZone.Actions.Count > 0)
                {
                    // After Add the count is at least 1, so this yields the index of the new last
                    // item.
                    index = this.lastZone.Actions.Count - 1;
                }
            }
            else
            {
                // insert in position
                index = position;
                this.lastZone.Actions.Insert(index, action);
            }

            // Zones flagged to loop whenever they hold actions are switched on here, because they
            // now hold at least one.
            if (this.lastZone.ForceLoopIfActionsPresent && !this.lastZone.Loop)
            {
                this.lastZone.Loop = true;
            }

            // Raising the flag first makes selectAction defer until the horizontal list has
            // generated a container for the new item.
            this.addingAction = true;
            this.selectAction(index);
            this.zones.SetDataModified(false);
            this.onSelectedZoneActionsChanged(this.lastZone.Name);
            // The zone color always follows its first action, which changes when the new action is
            // inserted at index 0.
            this.onZoneColorChanged(this.lastZone.Name, this.lastZone.FirstAction.Color1);
        }

        /// <summary>
        /// Shows the editor on a duplicate of the action, or on a new default action when null is
        /// passed. It blocks by pumping the dispatcher until ButtonPressed reports a result. On
        /// accept it copies the edited values back into the original action and returns it. On
        /// cancel it returns null and leaves the original untouched.
        /// </summary>
        private Action getActionData(Action action)
        {
            DoEventsService doevents = new DoEventsService();
            if (action == null)
            {
                // Fully opaque fixed color used for both colors of a new action.
                Color defaultColor = new Color
                {
                    A = 0xFF,
                    R = 0x00,
                    G = 0x00,
                    B = 0xF0
                };

                // Picks the first kind the zone allows, checking Color, then Morph, then Pulse,
                // and falling back to Pulse.
                ActionEnum actionType = this.lastZone.IsColorAllowed ?
                    ActionEnum.Color : (this.lastZone.IsMorphAllowed ? ActionEnum.Morph : ActionEnum.Pulse);

                action = new Action(-1, actionType, defaultColor, defaultColor, this.themeTempo, default(DurationEnum));
            }

            // Editing a duplicate keeps the original unchanged if the user cancels.
            Action tempAction = action.Duplicate();
            this.actionControl.SetData(
                tempAction,
                this.lastZone.IsColorAllowed,
                this.lastZone.IsMorphAllowed,
                this.lastZone.IsPulseAllowed,
                !this.lastZone.Fixed,
                true);

            // Asks the host to disable other UI while the editor is shown, and re-enables it after
            // the loop.
            this.onEnabledStateChangeRequested(false);
            this.changesWereAccepted = ChangesStatus.None;
            this.actionControl.Visibility = Visibility.Visible;
            // Nested message pump: input and rendering keep running, so the picker can raise
            // ButtonPressed, which changes the status and ends this loop.
            while (this.changesWereAccepted == ChangesStatus.None)
            {
                doevents.Do();
            }

            this.onEnabledStateChangeRequested(true);
            if (this.changesWereAccepted == ChangesStatus.Accepted)
            {
                // get data
                bool colorChanged = action.Color1 != tempAction.Color1;
                // The theme tempo is written instead of any tempo on the edited copy.
                action.SetData(tempAction.Type, tempAction.Color1, tempAction.Color2, this.themeTempo, tempAction.Duration);
                this.zones.SetDataModified(false);
                // Power button state actions also report both their colors through
                // PPSColorsChanged.
                if (action.Type == ActionEnum.PowerButtonState)
                {
                    onPPSColorsChanged(action.Color1, action.Color2);
                }

                // Reported only when the action is the zone's first action or the zone has no
                // actions yet. A new action not yet inserted into a non-empty zone gives IndexOf
                // -1 and is reported later by insertActionSteps.
                if (colorChanged && (this.lastZone.Actions.Count == 0 || this.lastZone.Actions.IndexOf(action) == 0))
                {
                    this.onZoneColorChanged(this.lastZone.Name, action.Color1);
                }
            }
            else
            {
                action = null;
            }

            // reset flag
            this.changesWereAccepted = ChangesStatus.None;
            // Reset before returning so the next call starts in the waiting state.
            return action;
        }

        /// <summary>
        /// Deletes the action.
        /// </summary>
        /// <param name="showMsg">if set to <c>true</c> [show MSG].</param>
        public void DeleteAction(bool showMsg)
        {
            // remove actions
            // update the steps list
            if (this.lastZone == null || this.lastActionChecked == null)
            {
                return;
            }

            // The action button's ListBoxItem ancestor carries the Action as its DataContext.
            ListBoxItem actionListBoxItem = (ListBoxItem)Utils.GetAncestor(this.lastActionChecked, typeof(ListBoxItem), 1);
            if (actionListBoxItem == null)
            {
                return;
            }

            if (showMsg)
            {
                // ask before deleting
                if (MsgBox.Show(
                        ApplicationSettings.ProductName.ToUpper(),
                        Properties.Resources.RemoveActionQuestion, 
                        MsgBoxIcon.Warning,
                        MsgBoxButtons.OKCancel) == MsgBoxResult.Cancel)
                {
                    return;
                }
            }

            Action action = actionListBoxItem.DataContext as Action;
            if (action != null)
            {
                // Row widths are cleared and flagged for recomputation, because removing an action
                // can narrow a row.
                this.clearMinWidth();
                this.NeedSetMinWidth = true;
                ListBox actionsList = (ListBox)Utils.GetAncestor(this.lastActionChecked, typeof(ListBox), 1);
                // The position is saved before removal and used to choose which neighbour to
                // select.
                int index = actionsList.SelectedIndex;
                this.lastActionChecked = null;
                this.lastZone.Actions.Remove(action);
                // Read after the removal, so it counts the actions that remain.
                int count = actionsList.Items.Count;
                if (count > 0)
                {
                    // clear selection
                    actionsList.SelectedIndex = -1;

                    // Deleting the first action, or leaving one, selects index 0, which is the new
                    // first action, so the zone color is reported from it. For example, deleting
                    // index 3 of 5 instead selects index 2.
                    if (count == 1 || index == 0)
                    {
                        actionsList.SelectedIndex = 0;
                        onZoneColorChanged(this.lastZone.Name, this.lastZone.Actions[0].Color1);
                    }
                    else
                    {
                        actionsList.SelectedIndex = index - 1;
                    }
                }
                else
                {
                    // if there are no actions loop must be false
                    this.lastZone.Loop = false;
                    onZoneColorChanged(this.lastZone.Name, Colors.Black);
                }

                // Both the delete and the empty-zone reset mark the data modified and notify the
                // host.
                this.zones.SetDataModified(false);
                this.onSelectedZoneActionsChanged(this.lastZone.Name);
            }
        }

        /// <summary>
        /// Drops the zones, cached scroll viewers, checked buttons and pending selection state, and
        /// unbinds the lists, so the control shows nothing until InitData runs again.
        /// </summary>
        public void ClearData()
        {
            this.zones = null;
            this.zonesScrollViewer = null;
            this.actionsScrollViewer = null;
            this.scrolling = false;
            this.lastZoneChecked = null;
            this.lastActionChecked = null;
            this.lastZone = null;
            this.addingAction = false;
            this.temporalHorizontalActions = null;
            this.temporalIndexAction = -1;
            this.DataContext = null;
            themeTempo = 0;
        }

        /// <summary>
        /// Loads a new zone list. The previous state is cleared, the list is sorted, bound and its
        /// scroll viewers found, then the view scrolls to the top and the first zone is selected. A
        /// null list leaves the control empty.
        /// </summary>
        public void InitData(Zones zoneList, int tempo)
        {
            this.ClearData();
            themeTempo = tempo;
            this.zones = getSortedZones(zoneList);
            this.DataContext = zones;
            this.setScrollViewers();

            // select the first zone
            if (zoneList != null)
            {
                // Selecting index 0 raises SelectionChanged, which runs SelectZone for the first
                // zone.
                zonesScrollViewer.ScrollToHome();
                this.listboxZones.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Builds a new Zones holding the same Zone objects in the order GetSortedZonesByZoneID
        /// yields them. The Zone objects are shared, so edits made here reach the source's zones.
        /// </summary>
        private Zones getSortedZones(Zones zonesList)
        {
            if (zonesList == null)
            {
                return null;
            }

            Zones zones = new Zones();
            foreach(Zone zone in zonesList.GetSortedZonesByZoneID())
            {
                zones.Add(zone);
            }

            // Attaches the handler the source list supplies, so SetDataModified calls on the copy
            // are also seen through the source.
            zones.DataModified += zonesList.GetDataModifiedHandler();
            return zones;
        }

        /// <summary>
        /// Handles the StatusChanged event of the zones item container generator.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The instance containing the event data.</param>
        public void ZonesItemContainerGenerator_StatusChanged(object sender, EventArgs e)
        {
            // ItemContainerGenerator use
            ItemContainerGenerator generator = sender as ItemContainerGenerator;
            // Runs once the zone rows are realized, which is when their buttons can first be found
            // and checked.
            if (generator != null && generator.Status == GeneratorStatus.ContainersGenerated)
            {
                // A regeneration caused by a normal layout re-applies the current zone selection
                // to the new containers.
                if (!this.scrolling)
                {
                    this.SelectZone(this.listboxZones.SelectedIndex);
                }
                else
                {
                    // A regeneration caused by synchronised scrolling is not treated as a
                    // selection; the flag is consumed here.
                    this.scrolling = false;
                }
            }
        }

        /// <summary>
        /// Handles the StatusChanged event of the actions item container generator.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The instance containing the event data.</param>
        public void ActionsItemsContainerGenerator_StatusChanged(object sender, EventArgs e)
        {
            // ItemContainerGenerator use
            ItemContainerGenerator generator = sender as ItemContainerGenerator;
            // When action rows are generated and no action is checked, the first action of the
            // selected zone is selected.
            if (generator != null && generator.Status == GeneratorStatus.ContainersGenerated &&
                this.lastActionChecked == null)
            {
                // selecting first action
                ListBoxItem listboxItem = listboxActions.ItemContainerGenerator.ContainerFromIndex(
                    this.listboxZones.SelectedIndex) as ListBoxItem;
                // listboxActions rows are found by the zone list's selected index, which relies on
                // both lists showing the same zones in the same order.
                ListBox list = (ListBox)Utils.GetDescendantByName(listboxItem, "ListBoxHorizontalActions");
                if (list != null)
                {
                    this.selectAction(list, 0);
                }
            }
        }

        public void ListHorizontalItemContainerGenerator_StatusChanged(object sender, EventArgs e)
        {
            // ItemContainerGenerator use
            ItemContainerGenerator generator = sender as ItemContainerGenerator;
            // Completes the selection that selectAction deferred during an add, then clears the
            // pending state so later regenerations are ignored.
            if (generator != null && generator.Status == GeneratorStatus.ContainersGenerated && this.addingAction)
            {
                this.selectAction(this.temporalHorizontalActions, this.temporalIndexAction);
                this.temporalHorizontalActions = null;
                this.temporalIndexAction = -1;
                this.addingAction = false;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Handles the GotFocus event of the ZoneButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The instance containing the event data.</param>
        private void zoneButtonGotFocus(object sender, RoutedEventArgs e)
        {
            this.processZoneButtonFocus(sender as RadioButton);
        }

        /// <summary>
        /// Clicking, focus and programmatic SelectedItem changes all end in SelectZone with the
        /// current index.
        /// </summary>
        private void listboxZones_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.SelectZone(this.listboxZones.SelectedIndex);
        }

        /// <summary>
        /// Handles the GotFocus event of the ActionButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The instance containing the event data.</param>
        private void actionButtonGotFocus(object sender, RoutedEventArgs e)
        {
            this.processActionButtonFocus(sender as RadioButton);
        }

        /// <summary>
        /// Handles the SelectionChanged event of the ListBoxHorizontalActions 
        /// list that is placed in each zone of the ListBoxVerticalZones list.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The instance containing the event data.</param>
        private void listBoxHorizontalActionsSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.processListBoxHorizontalActionsSelectionChanged(sender as ListBox);
        }

        /// <summary>
        /// Handles the MouseDoubleClick event of the ActionButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The instance containing the event data.</param>
        private void actionButtonMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            this.processActionButtonDoubleClick();
        }

        /// <summary>
        /// Handles the Checked and Unchecked events of the checkBoxLoop control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The instance containing the event data.</param>
        private void checkBoxLoop_Checked(object sender, RoutedEventArgs e)
        {
            this.processCheckBoxLoopChecked(sender as CheckBox);
        }

        /// <summary>
        /// Handles the Checked and Unchecked events of the checkBoxLoop control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The instance containing the event data.</param>
        private void checkBoxLoop_Unchecked(object sender, RoutedEventArgs e)
        {
            this.processCheckBoxLoopChecked(sender as CheckBox);
        }

        /// <summary>
        /// Called by the editor when one of its buttons is pressed; this is the only place in this
        /// control that ends the editing loop.
        /// </summary>
        private void actionControl_ButtonPressed(bool accepted)
        {
            this.changesWereAccepted = accepted ? ChangesStatus.Accepted : ChangesStatus.Canceled;
        }

        #endregion

        #region Manage Zone List Synchronization

        /// <summary>
        /// Verifies that the max width is uniform within all the opened actions.
        /// It uses the ColorPreviewControl's actual width so this control must be initially closed.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="ScrollChangedEventArgs" /> instance containing the event data.</param>
        private void scrollViewerScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Each scroll re-equalises row widths, because scrolling can realize rows that had no
            // containers before.
            this.NeedSetMinWidth = this.setMinWidth();
            // A zero extent height means there is no content yet, so no scroll syncing is done.
            if (e.ExtentHeight != 0)
            {
                processVerticalListsScrollChange(sender as ScrollViewer, e.VerticalOffset);
            }
        }

        #endregion

        #region Clipboard and Copy/Cut/Paste Commands

        private ClipboardHelper clipboardHelper;

        private void onCanExecuteCut(object sender, CanExecuteRoutedEventArgs e)
        {
            this.canExecuteCut(e);
        }

        private void onExecutedCopy(object sender, ExecutedRoutedEventArgs e)
        {
            this.copyAction();
        }

        private void onCanExecuteCopy(object sender, CanExecuteRoutedEventArgs e)
        {
            this.canExecuteCopy(e);
        }

        /// <summary>
        /// Cut copies, then deletes without the confirmation prompt.
        /// </summary>
        private void onExecutedCut(object sender, ExecutedRoutedEventArgs e)
        {
            this.copyAction();
            this.DeleteAction(false);
        }

        private void onCanExecutePaste(object sender, CanExecuteRoutedEventArgs e)
        {
            this.canExecutePaste(e);
        }

        private void onExecutedPaste(object sender, ExecutedRoutedEventArgs e)
        {
            this.pasteAction();
        }

        #endregion

        #region Methods

        private void initClipboardAndCommands()
        {
            // The helper keeps the copied action; paste asks it for an action stamped with the
            // theme tempo.
            this.clipboardHelper = new ClipboardHelperClass();
            this.CommandBindings.Add(new CommandBinding(
                                                                                        ApplicationCommands.Cut,
                                                                                        onExecutedCut,
                                                                                        onCanExecuteCut));
            this.CommandBindings.Add(new CommandBinding(
                                                                                        ApplicationCommands.Copy,
                                                                                        onExecutedCopy,
                                                                                        onCanExecuteCopy));
            this.CommandBindings.Add(new CommandBinding(
                                                                                        ApplicationCommands.Paste,
                                                                                        onExecutedPaste,
                                                                                        onCanExecutePaste));
        }

        #endregion

        #region Methods

        private void initEventForContainersGenerators()
        {
            // Only the two vertical lists are hooked here; horizontal action lists are hooked on
            // demand by selectAction during an add.
            this.listboxZones.ItemContainerGenerator.StatusChanged += this.ZonesItemContainerGenerator_StatusChanged;
            this.listboxActions.ItemContainerGenerator.StatusChanged += this.ActionsItemsContainerGenerator_StatusChanged;
        }

        /// <summary>
        /// Gives every realized action row the width of the widest one, so the per-zone action rows
        /// line up. It returns true when the work is incomplete: a list is missing, some rows have
        /// no container, or no width was measured. For example, widths 120 and 150 plus one
        /// unrealized row set MinWidth 150 on the two realized rows and return true.
        /// </summary>
        private bool setMinWidth()
        {
            bool needMore = false;
            double max = 0;
            if(listboxActions == null)
                return true;

            ListBoxItem item;

            // calculate max width
            foreach (Zone zone in this.listboxActions.Items)
            {
                item = this.listboxActions.ItemContainerGenerator.
                    ContainerFromItem(zone) as ListBoxItem;
                if (item != null)
                {
                    max = Math.Max(max, item.ActualWidth);
                }
                else
                {
                    needMore = true;
                }
            }

            // A maximum of zero means nothing has been laid out yet, so another pass is needed.
            if(max == 0)
            {
                needMore = true;
            }

            // set max width for all
            foreach (Zone zone in this.listboxActions.Items)
            {
                // Unrealized rows are skipped here and picked up by a later scroll pass.
                item = this.listboxActions.ItemContainerGenerator.
                    ContainerFromItem(zone) as ListBoxItem;
                if (item != null)
                {
                    item.MinWidth = max;
                }
            }

            return needMore;
        }

        /// <summary>
        /// Sets MinWidth of every realized row back to 0, so rows can shrink before widths are
        /// measured again.
        /// </summary>
        private void clearMinWidth()
        {
            if (listboxActions == null)
            {
                return;
            }

            ListBoxItem item;
            foreach (Zone zone in this.listboxActions.Items)
            {
                item = this.listboxActions.ItemContainerGenerator.
                    ContainerFromItem(zone) as ListBoxItem;
                if (item != null)
                {
                    item.MinWidth = 0;
                }
            }
        }

        private void setScrollViewers()
        {
            // The lists' templates must be applied for these named viewers to be found, so this
            // runs after DataContext is set.
            this.zonesScrollViewer = (ScrollViewer)Utils.GetDescendantByName(this.listboxZones, "scrollViewerZones");
            this.actionsScrollViewer = (ScrollViewer)Utils.GetDescendantByName(this.listboxActions, "scrollViewerActions");
        }

        /// <summary>
        /// Focusing a zone button selects its zone in the list; the rest follows from
        /// SelectionChanged.
        /// </summary>
        private void processZoneButtonFocus(RadioButton button)
        {
            if (button != null)
            {
                // select the zone
                Zone zone = button.DataContext as Zone;
                if (zone != null)
                {
                    listboxZones.SelectedItem = zone;
                }
            }
        }

        /// <summary>
        /// Mirrors a vertical scroll of one list onto the other. It stops early when the offsets
        /// already match, so the mirrored scroll does not bounce back.
        /// </summary>
        private void processVerticalListsScrollChange(ScrollViewer scrollViewer, double verticalOffset)
        {
            if (scrollViewer == null || this.zones == null)
            {
                return;
            }

            if (this.actionsScrollViewer.VerticalOffset == this.zonesScrollViewer.VerticalOffset)
            {
                return;
            }

            // Marks the scroll as self-caused before moving the other viewer, so the generator
            // event that follows does not reselect the zone.
            this.scrolling = true;
            if (scrollViewer.Name == "scrollViewerZones")
            {
                this.actionsScrollViewer.ScrollToVerticalOffset(verticalOffset);
            }
            else
            {
                this.zonesScrollViewer.ScrollToVerticalOffset(verticalOffset);
            }
        }

        /// <summary>
        /// Checks the zone button inside the given row and records it and its zone as current. The
        /// previously checked button is unchecked first.
        /// </summary>
        private void setFocusToZoneControl(ListBoxItem item)
        {
            if (item == null)
            {
                return;
            }

            RadioButton button =
                (RadioButton)Utils.GetDescendantByName(
                    item, "ZoneButton");
            if (button != null)
            {
                if (this.lastZoneChecked != null)
                {
                    this.lastZoneChecked.IsChecked = false;
                }

                // focus on zone control
                if (button.IsChecked == null || !button.IsChecked.Value)
                {
                    button.IsChecked = true;
                    // Switching to another zone selects that zone's first action. This runs while
                    // lastZone still holds the old zone.
                    if (this.lastZone != button.DataContext as Zone)
                    {
                        this.selectAction(0);
                    }
                }

                this.lastZoneChecked = button;
                this.lastZone = this.lastZoneChecked.DataContext as Zone;
            }
        }

        /// <summary>
        /// Selects the action at the given index in the selected zone's horizontal list, found by
        /// name inside that zone's row in listboxActions. During an add the container may not exist
        /// yet, so the list and index are stored and selection waits for the list's generator.
        /// </summary>
        private void selectAction(int index)
        {
            if (this.addingAction)
            {
                // wait for initial index before selecting action
                ListBoxItem listboxItem = listboxActions.ItemContainerGenerator.ContainerFromIndex(
                    this.listboxZones.SelectedIndex) as ListBoxItem;
                ListBox list = (ListBox)Utils.GetDescendantByName(listboxItem, "ListBoxHorizontalActions");
                this.temporalHorizontalActions = list;
                this.temporalIndexAction = index;
                // Removing before adding keeps exactly one subscription when several adds happen
                // on the same list.
                list.ItemContainerGenerator.StatusChanged -= ListHorizontalItemContainerGenerator_StatusChanged;
                list.ItemContainerGenerator.StatusChanged += ListHorizontalItemContainerGenerator_StatusChanged;
            }
            else
            {
                // select action
                ListBoxItem listboxItem = listboxActions.ItemContainerGenerator.ContainerFromIndex(
                    this.listboxZones.SelectedIndex) as ListBoxItem;
                ListBox list = (ListBox)Utils.GetDescendantByName(listboxItem, "ListBoxHorizontalActions");
                this.selectAction(list, index);
            }
        }

        /// <summary>Selects a zone from the list.</summary>
        /// <param name="index">The zone index.</param>
        public void SelectZone(int index)
        {
            // -1 means the list has no selection, for example while it is being rebound.
            if (index == -1)
            {
                return;
            }

            // When the row has no container, setFocusToZoneControl returns early and lastZone
            // keeps its previous value.
            this.setFocusToZoneControl(this.listboxZones.ItemContainerGenerator.ContainerFromIndex(index) as ListBoxItem);
            if (this.lastZone != null)
            {
                this.onSelectedZoneChanged(this.lastZone.Name);
            }
        }

        /// <summary>
        /// Selects the zone, and when its row is not realized it scrolls the zones viewer so the
        /// row can be generated.
        /// </summary>
        public void SelectZone(Zone zone)
        {
            if (zone == null)
            {
                return;
            }

            // Setting SelectedItem raises SelectionChanged, which checks the zone button once its
            // container exists.
            this.listboxZones.SelectedItem = zone;
            int index = zones.IndexOf(zone);
            if (listboxZones.ItemContainerGenerator.ContainerFromIndex(index) == null)
            {
                // The offset is the zone's index minus four. For example, index 10 scrolls to 6,
                // and indexes of four or less do not scroll.
                double height = index - 4;
                
                if(height > 0 )
                    zonesScrollViewer.ScrollToVerticalOffset(height);
            }
        }

        /// <summary>
        /// Makes the zone that owns a focused action button current, so editing and deleting act on
        /// it.
        /// </summary>
        private void selectZoneFromAction(RadioButton button)
        {
            // A ListBoxItem ancestor with argument 2 is read as the zone row, unlike the argument
            // 1 used elsewhere for the action's own item.
            ListBoxItem actionItem = (ListBoxItem)Utils.GetAncestor(
                button, typeof(ListBoxItem), 2);
            if (actionItem != null)
            {
                Zone zone = (Zone)actionItem.DataContext;
                if (zone != null)
                {
                    this.lastZone = zone;
                    listboxActions.SelectedItem = zone;
                }
            }
        }

        /// <summary>
        /// Focusing the button raises its GotFocus handler, which checks it and updates the current
        /// action and zone.
        /// </summary>
        private void setFocusToActionControl(ListBoxItem item)
        {
            if (item == null)
            {
                return;
            }

            RadioButton button =
                (RadioButton)Utils.GetDescendantByName(
                    item, "ActionButton");
            if (button != null)
            {
                // give the focus to the action control
                button.Focus();
            }
        }

        /// <summary>
        /// Checks the given action button, unchecks the previous one, and makes its horizontal
        /// list's SelectedItem match the button's Action.
        /// </summary>
        private void setFocusToActionControl(RadioButton buttonAction)
        {
            if (buttonAction == null)
            {
                return;
            }

            if (this.lastActionChecked != null)
            {
                this.lastActionChecked.IsChecked = false;
            }

            // focus on action control
            if (buttonAction.IsChecked == null || !buttonAction.IsChecked.Value)
            {
                buttonAction.IsChecked = true;
            }

            this.lastActionChecked = buttonAction;

            // Argument 1 gives the action's own item and its horizontal list, not the zone row.
            ListBoxItem item = (ListBoxItem)Utils.GetAncestor(this.lastActionChecked, typeof(ListBoxItem), 1);
            ListBox list = (ListBox)Utils.GetAncestor(this.lastActionChecked, typeof(ListBox), 1);
            if (list != null)
            {
                Action action = item.DataContext as Action;
                if (action != null)
                {
                    list.SelectedItem = action;
                }
            }
        }

        /// <summary>
        /// The action is checked first and then its owning zone is made current.
        /// </summary>
        private void processActionButtonFocus(RadioButton buttonAction)
        {
            this.setFocusToActionControl(buttonAction);
            this.selectZoneFromAction(buttonAction);
        }

        /// <summary>
        /// An index outside the list, or a missing list, unchecks and forgets the current action.
        /// For example, index 0 on an empty zone clears the action selection.
        /// </summary>
        private void selectAction(ListBox list, int index)
        {
            if (list != null && index >= 0 && index < list.Items.Count)
            {
                this.setFocusToActionControl(list.ItemContainerGenerator.ContainerFromIndex(index) as ListBoxItem);
            }
            else
            {
                if (this.lastActionChecked != null)
                {
                    this.lastActionChecked.IsChecked = false;
                    this.lastActionChecked = null;
                }
            }
        }

        /// <summary>
        /// -1 shows a cleared selection, as DeleteAction makes briefly, and is ignored.
        /// </summary>
        private void processListBoxHorizontalActionsSelectionChanged(ListBox list)
        {
            if (list != null && list.SelectedIndex != -1)
            {
                this.selectAction(list, list.SelectedIndex);
            }
        }

        /// <summary>
        /// Double-clicking an action opens the editor on it when the zone and this control allow
        /// changes. Accepted edits are written into the action by getActionData, so its return
        /// value is not needed here.
        /// </summary>
        private void processActionButtonDoubleClick()
        {
            if (!this.lastZone.IsUpdateAllowed || !this.AllowChangeActions)
            {
                return;
            }

            // change action
            // modify the selected action in the selected zone
            if (this.lastZone == null || this.lastActionChecked == null || this.actionControl == null)
            {
                return;
            }

            ListBoxItem actionListBoxItem = (ListBoxItem)Utils.GetAncestor(this.lastActionChecked, typeof(ListBoxItem), 1);
            if (actionListBoxItem == null)
            {
                return;
            }

            Action action = actionListBoxItem.DataContext as Action;
            this.getActionData(action);
        }

        /// <summary>
        /// Serves both Checked and Unchecked. It selects the checkbox's zone, forces the box off
        /// when the zone has no actions, and marks the data modified.
        /// </summary>
        private void processCheckBoxLoopChecked(CheckBox checkBox)
        {
            // sets loop for the zone
            Zone zone = checkBox.DataContext as Zone;
            if (zone != null)
            {
                this.listboxZones.SelectedItem = zone;
            }

            // A zone without actions cannot loop; DeleteAction enforces the same rule when the
            // last action is removed.
            if (zone.Actions.Count == 0)
            {
                checkBox.IsChecked = false;
            }

            this.zones.SetDataModified(false);
        }
        #endregion

        #region Private Helper Events
        #region ZoneColorChanged
        /// <summary>
        /// This and the raisers below invoke their event only when it has subscribers.
        /// </summary>
        private void onZoneColorChanged(string zoneName, Color newColor)
        {
            if (this.ZoneColorChanged != null)
            {
                this.ZoneColorChanged(zoneName, newColor);
            }
        }
        #endregion

        #region onSelectedZoneChanged
        private void onSelectedZoneChanged(string zoneName)
        {
            if (this.SelectedZoneChanged != null)
            {
                this.SelectedZoneChanged(zoneName);
            }
        }
        #endregion

        #region onSelectedZoneActionsChanged
        private void onSelectedZoneActionsChanged(string zoneName)
        {
            if (this.SelectedZoneActionsChanged != null)
            {
                this.SelectedZoneActionsChanged(zoneName);
            }
        }
        #endregion

        #region onEnabledStateChangeRequested
        private void onEnabledStateChangeRequested(bool enabled)
        {
            if (this.EnabledStateChangeRequested != null)
            {
                this.EnabledStateChangeRequested(enabled);
            }
        }
        #endregion

        #region onPPSColorsChanged
        private void onPPSColorsChanged(Color color1, Color color2)
        {
            if (this.PPSColorsChanged != null)
            {
                this.PPSColorsChanged(color1, color2);
            }
        }
        #endregion
        #endregion

        #region manage clipboard
        /// <summary>
        /// Cut needs whatever copy needs, plus permission to delete.
        /// </summary>
        private void canExecuteCut(CanExecuteRoutedEventArgs e)
        {
            this.canExecuteCopy(e);
            e.CanExecute &= this.AllowDeleteActions;
        }

        private void canExecuteCopy(CanExecuteRoutedEventArgs e)
        {
            // Copy needs a checked action that is not a power button state action.
            e.CanExecute = (lastActionChecked != null && ((Action)lastActionChecked.DataContext).Type != ActionEnum.PowerButtonState);
            // Marking the query handled keeps it from routing to outer elements.
            e.Handled = true;
        }

        /// <summary>
        /// Paste needs a checked zone and permission to add, and the clipboard action's kind must
        /// be allowed by the current zone.
        /// </summary>
        private void canExecutePaste(CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = (this.lastZoneChecked != null && this.AllowAddActions);
            if (e.CanExecute)
            {
                Action action = this.clipboardHelper.GetAction(this.themeTempo);
                switch (action.Type)
                {
                    case ActionEnum.Pulse:
                        e.CanExecute = lastZone.IsPulseAllowed;
                        break;
                    case ActionEnum.Morph:
                        e.CanExecute = lastZone.IsMorphAllowed;
                        break;
                    case ActionEnum.Color:
                        e.CanExecute = lastZone.IsColorAllowed;
                        break;
                    // Other kinds, including power button state, are never pasteable.
                    default:
                        e.CanExecute = false;
                        break;
                }
            }

            e.Handled = true;
        }

        /// <summary>
        /// Copies the checked action's data to the clipboard helper; a DataContext that is not an
        /// Action is ignored.
        /// </summary>
        private void copyAction()
        {
            Action action = lastActionChecked.DataContext as Action;
            if (action == null)
            {
                return;
            }

            this.clipboardHelper.CopyAction(action);
        }

        /// <summary>
        /// Pastes after the checked action, or at the end when none is checked. For example, the
        /// action at index 1 checked gives position 2.
        /// </summary>
        private void pasteAction()
        {
            Action action = this.clipboardHelper.GetAction(this.themeTempo);
            int position = lastActionChecked != null ? this.lastZone.Actions.IndexOf((Action)lastActionChecked.DataContext) + 1 : -1;
            this.insertActionSteps(action, position);
        }
        #endregion
    }
}
