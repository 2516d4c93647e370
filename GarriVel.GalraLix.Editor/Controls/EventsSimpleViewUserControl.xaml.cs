/*
 * Lists events in a ListBox and lets the user recolor one color of the selected event. A routed
 * double-click command carrying that Color opens the shared ActionColorPickerControl, and a nested
 * message loop waits until the picker's ButtonPressed reports accept or cancel. On accept the
 * Color's packed value is rewritten in place and its rectangle refreshed, then SetAPIDataModified
 * and RefreshEventData tell listeners the data changed. While the picker is open,
 * EnabledStateChangeRequested asks the surrounding editor to disable itself and later re-enable.
 * ActionControl must be assigned before a double-click, because getColor drives it and its
 * ButtonPressed subscription is what ends the wait.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using GarriVel.GalraLix.Tools;
using GarriVel.GalraLix.Tools.Classes;
using LightFXConfigurator.Classes.Data;

namespace GarriVel.GalraLix.Editor.Controls
{
    public partial class EventsSimpleViewUserControl : UserControl
    {
        /// <summary>
        /// Raised from the XAML with the double-clicked Color as its parameter; the binding added
        /// in the constructor routes it to ExecuteBondDoubleClicked.
        /// </summary>
        public static readonly RoutedUICommand RectangleDoubleClickCommand =
            new RoutedUICommand("RectangleDoubleClickCommand", "RectangleDoubleClickCommand", typeof(EventsSimpleViewUserControl));

        private ActionColorPickerControl actionControl;
        private IEnumerable<Event> events;
        /// <summary>
        /// Written by actionControl_ButtonPressed while getColor waits; NoChanges before and after
        /// each picker session.
        /// </summary>
        private ChangesStatus changesWereAccepted;
        
        public ActionColorPickerControl ActionControl
        {
            get
            {
                return actionControl;
            }
            set
            {
                actionControl = value;
                actionControl.ButtonPressed += actionControl_ButtonPressed;
            }
        }

        public Event SelectedEvent
        {
            get
            {
                // Indexes into events rather than the ListBox items; they line up because InitData
                // gives the ListBox the same sequence. ElementAtOrDefault yields null if the index
                // is past the end.
                return listItems.SelectedIndex != -1 ? events.ElementAtOrDefault(listItems.SelectedIndex) : null;
            }
        }

        public event EnabledStateChangeRequestedEventHandler EnabledStateChangeRequested;
        public event System.Action SetAPIDataModified;
        public event Action<Event> RefreshEventData;

        public EventsSimpleViewUserControl()
        {
            InitializeComponent();

            if (ApplicationSettings.IsInDesignMode)  //Break execution at design time
            {
                return;
            }

            CommandBindings.Add(new CommandBinding(RectangleDoubleClickCommand,
                ExecuteBondDoubleClicked));
        }

        public void ClearData()
        {
            events = null;
            listItems.ItemsSource = null;
        }

        public void InitData(IEnumerable<Event> items)
        {
            ClearData();

            events = items;
            listItems.ItemsSource = items;
        }

        public void SelectEvent(Event selectedEvent)
        {
            listItems.SelectedItem = selectedEvent;
            listItems.ScrollIntoView(selectedEvent);
        }

        public void Refresh()
        {
            var tempIndex = listItems.SelectedIndex;

            // InitData replaces ItemsSource, which drops the selection, so the index saved above
            // is put back afterwards.
            InitData(events);

            listItems.SelectedIndex = tempIndex;
        }

        private void processDoubleClick(Color color)
        {
            // Unpacks an ARGB value held in a uint, e.g. 0xFF102030 gives A 0xFF, R 0x10, G 0x20,
            // B 0x30.
            var wpfColor = new System.Windows.Media.Color
            {
                A = (byte)(color.Value >> 24),
                R = (byte)((color.Value & 0x00FF0000) >> 16),
                G = (byte)((color.Value & 0x0000FF00) >> 8),
                B = (byte)(color.Value & 0x000000FF)
            };
             
            // The clicked color becomes Color1 of a constant, infinite action so the picker opens
            // showing the current color.
            var action = new GarriVel.GalraLix.Tools.Action(-1, ActionEnum.Constant, wpfColor, System.Windows.Media.Colors.Black, 100, DurationEnum.Infinite);

            action = getColor(action);

            // getColor returns null when the user cancels, and then nothing is changed.
            if( action != null )
            {
                //Get the parent object
                 ListBoxItem listBoxParent = (listItems.ItemContainerGenerator.ContainerFromIndex(listItems.SelectedIndex) as ListBoxItem);
                // Each lookup below walks from the selected event row down to the clicked color's
                // rectangle; if any element is missing, for example a row without a generated
                // container, the edit is dropped.
                if (listBoxParent == null)
                {
                    return;
                }

                  var colorsList = Utils.GetDescendantByName(listBoxParent, "listboxColors") as ListBox;
                 if (colorsList == null)
                {
                    return;
                }

                 var item = colorsList.ItemContainerGenerator.ContainerFromItem(color) as ListBoxItem;
                 if (item == null)
                {
                    return;
                }

                 var colorRectangle = Utils.GetDescendantByName(item, "Color");
                 if (colorRectangle == null)
                {
                    return;
                }

                 // The model is changed only after every visual element was found; UpdateTarget
                 // then makes the rectangle re-read its Fill binding so it shows the new value
                 // without rebuilding the list.
                 color.Value = (uint)Utils.ConvertHexToInt(action.Color1.ToString());
                 colorRectangle.GetBindingExpression(Shape.FillProperty).UpdateTarget();

                 onSetAPIDataModified();
                 onRefreshEventData(SelectedEvent);
             }
         }

        private GarriVel.GalraLix.Tools.Action getColor(GarriVel.GalraLix.Tools.Action action)
        {
            var loop = new DoEventsService();

            // The picker edits a copy, so cancelling leaves the passed action as it was.
            var tempAction = action.Duplicate();

            actionControl.Mode = WorkingMode.PPS;
            actionControl.IsEnabled = true;
            actionControl.SetData(tempAction, true, false, false, true, false);

            // Asks listeners to disable the rest of the editor so nothing else changes while the
            // loop below waits.
            onEnabledStateChangeRequested(false);

            changesWereAccepted = ChangesStatus.NoChanges;
            actionControl.Visibility = Visibility.Visible;
             
            // Pumps pending window messages through DoEventsService so the picker stays usable;
            // the loop ends only once ButtonPressed sets Accepted or Cancelled.
            while (changesWereAccepted == ChangesStatus.NoChanges)
            {
                loop.Do();
            }

            onEnabledStateChangeRequested(true);

            if (changesWereAccepted == ChangesStatus.Accepted)
            {
                // Copies the picked type, colors and duration back, with the same fixed 100 used
                // when the action was built.
                action.SetData(tempAction.Type, tempAction.Color1, tempAction.Color2, 100, tempAction.Duration);
            }
            else
            {
                action = null;
            }
            actionControl.IsEnabled = false;
            // Reset so the next picker session starts in the waiting state again.
            changesWereAccepted = ChangesStatus.NoChanges;

            return action;
        }

        private void onEnabledStateChangeRequested(bool enabled)
        {
            if (EnabledStateChangeRequested != null)
            {
                EnabledStateChangeRequested(enabled);
            }
        }

        private void onSetAPIDataModified()
        {
            if (SetAPIDataModified != null)
            {
                SetAPIDataModified();
            }
        }

        private void onRefreshEventData(Event selectedEvent)
        {
            if (RefreshEventData != null)
            {
                RefreshEventData(selectedEvent);
            }
        }

        private void actionControl_ButtonPressed(bool accepted)
        {
            changesWereAccepted = accepted ? ChangesStatus.Accepted : ChangesStatus.Cancelled;
        }

        public void ExecuteBondDoubleClicked(object sender, ExecutedRoutedEventArgs e)
        {
            processDoubleClick(e.Parameter as Color);
        }

        private void colorPreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // The sender's Tag holds an inner color ListBox whose DataContext is an event item, so
            // a click on a row's colors also selects that row in listItems, which SelectedEvent
            // then reads.
            var list = ((FrameworkElement)sender).Tag as ListBox;
            if (list == null)
            {
                return;
            }

            var item = listItems.ItemContainerGenerator.ContainerFromItem(list.DataContext);
            if (item == null)
            {
                return;
            }

            listItems.SelectedIndex = listItems.ItemContainerGenerator.IndexFromContainer(item);
        }
    }
}
