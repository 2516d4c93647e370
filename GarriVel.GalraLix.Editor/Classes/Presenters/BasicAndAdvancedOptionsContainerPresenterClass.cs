/*
 * Wraps a BasicAndAdvancedOptionsContainerControl. Its properties push the mode, enabled state and
 * visibility onto the control and its buttons. The control's checkbox and button events are
 * re-raised as the presenter's own events, and nothing happens when no one has subscribed.
 */
using System;
using System.Windows;
using GarriVel.GalraLix.Editor.Controls;
using GarriVel.GalraLix.Tools;
using GarriVel.Tools;
using Action = System.Action;

namespace GarriVel.GalraLix.Editor.Classes.Presenters
{
    public class BasicAndAdvancedOptionsContainerPresenterClass : BasicAndAdvancedOptionsContainerPresenter
    {
        private readonly BasicAndAdvancedOptionsContainerControl control;

        /// <summary>
        /// Carries the new select-all value that the control's SelectAllZonesChanged reports.
        /// </summary>
        public event Action<bool> AllZonesSelectedChanged;
        public event Action AddApplicationClicked;
        public event Action RemoveApplicationClicked;
        public event Action AddActionClicked;
        public event Action RemoveActionClicked;
        public event Action IterationsClicked;

        public WorkingMode Mode
        {
            set { control.Mode = value; }
        }

        public bool IsEnabled
        {
            set { control.IsEnabled = value; }
        }

        public Visibility Visibility
        {
            set { control.Visibility = value; }
        }

        /// <summary>
        /// The application button setters are write-only, while the two action button properties
        /// below can also be read back for their current state.
        /// </summary>
        public bool IsEnabledAddApplicationButton
        {
            set { control.addApplicationButton.IsEnabled = value; }
        }

        public bool IsEnabledRemoveApplicationButton
        {
            set { control.removeApplicationButton.IsEnabled = value; }
        }

        public bool IsEnabledRemoveActionButton
        {
            get { return control.removeActionButton.IsEnabled; }
            set { control.removeActionButton.IsEnabled = value; }
        }

        public bool IsEnabledAddActionButton
        {
            get { return control.addActionButton.IsEnabled; }
            set { control.addActionButton.IsEnabled = value; }
        }

        public BasicAndAdvancedOptionsContainerPresenterClass(BasicAndAdvancedOptionsContainerControl optionsControl)
        {
            control = optionsControl;
            control.SelectAllZonesChanged += selectAllZonesChanged;
            control.AddApplicationClicked += addApplicationClicked;
            control.RemoveApplicationClicked += removeApplicationClicked;
            control.AddActionClicked += addActionClicked;
            control.RemoveActionClicked += removeActionClicked;            
            control.IterationsClicked += iterationsClicked;
            // The select-all label is set once: Desktop and Previous_Desktop get the desktop text,
            // and every other platform gets the mobile text.
            control.SetSelectAllLabelTo(SystemInfo.Platform == Platform.Desktop || SystemInfo.Platform == Platform.Previous_Desktop ? Properties.Resources.AffectAllZonesDesktop : Properties.Resources.AffectAllZonesMobile);
        }

        public void SelectAllZones(bool allZoneSelected)
        {
            // The value goes straight to the checkbox's IsChecked, so false unchecks it and the
            // indeterminate state is never set here.
            control.checkboxSyncZones.IsChecked = allZoneSelected;
        }

        public void SetTempoVisibility(bool supportTempo)
        {
            // The control itself decides how tempo visibility is shown; the presenter only passes
            // on the flag.
            control.IsTempoVisible = supportTempo;
        }

        #region control events
        /// <summary>
        /// Each handler in this region forwards the control's event unchanged, and only when the
        /// matching presenter event has a subscriber.
        /// </summary>
        private void selectAllZonesChanged(bool allZonesSelected)
        {
            if(AllZonesSelectedChanged != null)
                AllZonesSelectedChanged(allZonesSelected);
        }

        private void addApplicationClicked()
        {
            if(AddApplicationClicked != null)
                AddApplicationClicked();
        }

        private void removeApplicationClicked()
        {
            if (RemoveApplicationClicked != null)
                RemoveApplicationClicked();
        }

        private void addActionClicked()
        {
            if (AddActionClicked != null)
                AddActionClicked();
        }

        private void removeActionClicked()
        {
            if (RemoveActionClicked != null)
                RemoveActionClicked();
        }

        private void iterationsClicked()
        {
            if (IterationsClicked != null)
                IterationsClicked();
        }
        #endregion
    }
}
