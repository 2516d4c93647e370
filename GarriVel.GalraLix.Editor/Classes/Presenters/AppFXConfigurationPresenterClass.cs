/*
 * Connects an AppFX configuration control to the rest of the editor. It forwards the control's
 * enable, modified, size and restore notifications to its own subscribers. It also answers the
 * control's refresh requests by updating the detail or simple view. InitData must be called before
 * RefreshColors, because RefreshColors reads CurrentAppFXConfig and writes incoming colors into
 * the matching event.
 */
namespace GarriVel.GalraLix.Editor.Classes.Presenters
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Media;
    using GarriVel.GalraLix.Editor.Controls;
    using GarriVel.GalraLix.Tools;
    using LightFXConfigurator.Classes.Data;
    using Action = System.Action;

    public class AppFXConfigurationPresenterClass : AppFXConfigurationPresenter
    {
        private readonly AppFXAPIConfigurationControl control;
        /// <summary>
        /// Category tree built from the current configuration; it is replaced on each InitData
        /// call.
        /// </summary>
        private CategoriesTree branches;
        private EnabledStateChangeRequestedEventHandler enabledStateChangeRequested;
        private Action setAPIDataModified;
        private Action<double> sizeWasChanged;
        private Action<int> restoreEvent;

        public event EnabledStateChangeRequestedEventHandler EnabledStateChangeRequested
        {
            add { this.enabledStateChangeRequested = (EnabledStateChangeRequestedEventHandler)Delegate.Combine(this.enabledStateChangeRequested, value); }
            remove { this.enabledStateChangeRequested = (EnabledStateChangeRequestedEventHandler)Delegate.Remove(this.enabledStateChangeRequested, value); }
        }

        public event Action SetAPIDataModified
        {
            add { this.setAPIDataModified = (Action)Delegate.Combine(this.setAPIDataModified, value); }
            remove { this.setAPIDataModified = (Action)Delegate.Remove(this.setAPIDataModified, value); }
        }

        public event Action<double> SizeWasChanged
        {
            add { this.sizeWasChanged = (Action<double>)Delegate.Combine(this.sizeWasChanged, value); }
            remove { this.sizeWasChanged = (Action<double>)Delegate.Remove(this.sizeWasChanged, value); }
        }

        public event Action<int> RestoreEvent
        {
            add { this.restoreEvent = (Action<int>)Delegate.Combine(this.restoreEvent, value); }
            remove { this.restoreEvent = (Action<int>)Delegate.Remove(this.restoreEvent, value); }
        }

        /// <summary>
        /// Set only by InitData; RefreshColors dereferences it, so calling that earlier would fail.
        /// </summary>
        public AppFXConfiguration CurrentAppFXConfig { get; private set; }

        public AppFXConfigurationPresenterClass(AppFXAPIConfigurationControl control, ActionColorPickerControl colorPickerControl)
        {
            this.control = control;
            control.ColorPickerControl = colorPickerControl;

            // The presenter subscribes to the control here and never unsubscribes in the code
            // shown, so it lives as long as the control raises these events.
            control.EnabledStateChangeRequested += control_EnabledStateChangeRequested;
            control.SetAPIDataModified += control_SetAPIDataModified;
            control.SizeWasChanged += control_SizeWasChanged;
            control.RestoreEvent += control_RestoreEvent;
            control.RefreshView += control_RefreshView;
        }

        public void InitData(AppFXConfiguration config, bool isMissing)
        {
            this.CurrentAppFXConfig = config;
            // A new CategoriesTree is built from the config each time, and the control is
            // re-initialised with it together with the isMissing flag.
            this.branches = new CategoriesTree(config);
            this.control.InitData(this.branches, isMissing);
        }

        public void Expand()
        {
            this.control.Expand();
        }

        public void Collapse()
        {
            this.control.Collapse();
        }

        /// <summary>
        /// Writes the given colors into the event with this ID, in order, and then shows that event
        /// in the detail view. Whenever the colors cannot be applied, the detail view is cleared
        /// instead.
        /// </summary>
        public void RefreshColors(int eventID, uint[] colors)
        {
            // A null array is treated as "nothing to show", and the detail selection is cleared.
            if (colors == null)
            {
                this.control.SelectEventInDetailView(null);
                return;
            }

            // FirstOrDefault returns null when no event has this ID; that case falls into the
            // check below.
            var eventToSet = this.CurrentAppFXConfig.Events.FirstOrDefault(x => x.ID == eventID);

            // The array must match the event's color count exactly. For example, an event with 3
            // colors given 2 values is left unchanged, and the detail view is cleared rather than
            // partly updated.
            if (eventToSet == null || colors.Length != eventToSet.Colors.Count)
            {
                this.control.SelectEventInDetailView(null);
                return;
            }

            for (int i = 0; i < eventToSet.Colors.Count; i++)
            {
                // Copies by position, so colors[0] goes to the event's first color slot, colors[1]
                // to the second, and so on.
                eventToSet.Colors[i].Value = colors[i];
            }
            
            this.control.SelectEventInDetailView(eventToSet);
        }

        /// <summary>
        /// The handler relays the control's event to the presenter's subscribers; the null check
        /// makes the relay a no-op when nobody has subscribed. The next three handlers follow the
        /// same pattern.
        /// </summary>
        private void control_EnabledStateChangeRequested(bool enabled)
        {
            if (this.enabledStateChangeRequested != null)
            {
                this.enabledStateChangeRequested(enabled);
            }
        }

        private void control_SetAPIDataModified()
        {
            if (this.setAPIDataModified != null)
            {
                this.setAPIDataModified();
            }
        }

        private void control_SizeWasChanged(double newSize)
        {
            if (this.sizeWasChanged != null)
            {
                this.sizeWasChanged(newSize);
            }
        }

        private void control_RestoreEvent(int eventID)
        {
            if (this.restoreEvent != null)
            {
                this.restoreEvent(eventID);
            }
        }

        /// <summary>
        /// Only the Detail and Simple views are handled; any other ViewType value is ignored.
        /// </summary>
        private void control_RefreshView(ViewType view, Event eventToRefresh)
        {
            switch(view)
            {
                case ViewType.Detail:
                    this.control.SelectEventInDetailView(eventToRefresh);
                    break;
                case ViewType.Simple:
                    this.control.RefreshSimpleView();
                    break;                                
            }
        }
    }
}
