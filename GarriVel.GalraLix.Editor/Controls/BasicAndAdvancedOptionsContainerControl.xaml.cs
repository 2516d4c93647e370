/*
 * Hosts the buttons and checkbox for editing applications, actions, zone selection and tempo, and
 * shows one of two layouts depending on the working mode. Click and check handlers forward each
 * user action to the matching public event, whose subscribers are kept in private delegate fields
 * and which does nothing when no one has subscribed. Removal and action buttons pick an enabled or
 * a disabled tooltip from localized resources at the moment the tooltip opens, so the text follows
 * the button's current state.
 */
namespace GarriVel.GalraLix.Editor.Controls
{
    using GarriVel.GalraLix.Editor.Properties;
    using GarriVel.GalraLix.Tools;
    using GarriVel.Tools;
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using Action = System.Action;

    /// <summary>
    /// BasicAndAdvancedOptionsContainerControl.xaml 的交互逻辑
    /// </summary>
    public partial class BasicAndAdvancedOptionsContainerControl : UserControl
    {
        /// <summary>
        /// Write-only; each assignment immediately re-applies the layout through setMode, so the
        /// caller must set it again whenever the mode changes.
        /// </summary>
        public WorkingMode Mode
        {
            set { setMode(value); }
        }

        public bool IsTempoVisible
        {
            // Collapsed rather than Hidden, so the tempo button gives up its layout space when it
            // is not shown.
            set { this.buttonTempo.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        }

        #region CONSTRUCTOR

        public BasicAndAdvancedOptionsContainerControl()
        {
            // Must run first, because the named buttons used below only exist once the XAML has
            // been loaded.
            this.InitializeComponent();
            // [WARNING] this method call are needed to show tooltips on disabled buttons
            ToolTipService.SetShowOnDisabled(this.removeApplicationButton, true);
            ToolTipService.SetShowOnDisabled(this.addActionButton, true);
            ToolTipService.SetShowOnDisabled(this.removeActionButton, true);
        }
        #endregion

        #region FIELDS

        /// <summary>
        /// Backing delegate for SelectAllZonesChanged; it stays null until a handler subscribes and
        /// is invoked with true for select-all and false for unselect-all.
        /// </summary>
        private Action<bool> selectAllZonesChanged;

        private Action addApplicationClicked;

        private Action removeApplicationClicked;

        private Action addActionClicked;

        private Action removeActionClicked;

        private Action iterationsClicked;

        #endregion

        #region PUBLIC EVENTS

        /// <summary>
        /// Explicit accessors only add handlers to or remove them from the private field, so the
        /// handlers below can test the field for null before invoking it.
        /// </summary>
        public event Action<bool> SelectAllZonesChanged
        {
            add { this.selectAllZonesChanged += value; }
            remove { this.selectAllZonesChanged -= value; }
        }

        public event Action AddApplicationClicked
        {
            add { this.addApplicationClicked += value; }
            remove { this.addApplicationClicked -= value; }
        }

        public event Action RemoveApplicationClicked
        {
            add { this.removeApplicationClicked += value; }
            remove { this.removeApplicationClicked -= value; }
        }

        public event Action AddActionClicked
        {
            add { this.addActionClicked += value; }
            remove { this.addActionClicked -= value; }
        }

        public event Action RemoveActionClicked
        {
            add { this.removeActionClicked += value; }
            remove { this.removeActionClicked -= value; }
        }

        public event Action IterationsClicked
        {
            add { this.iterationsClicked += value; }
            remove { this.iterationsClicked -= value; }
        }

        #endregion

        /// <summary>
        /// Lets the owner change the checkbox caption at run time, for example to match the current
        /// language.
        /// </summary>
        public void SetSelectAllLabelTo(string label)
        {
            this.checkboxSyncZones.Content = label;
        }

        /// <summary>
        /// Basic mode hides the three application and action panels and shows only the zone sync
        /// checkbox; every other mode shows the reverse.
        /// </summary>
        private void setMode(WorkingMode mode)
        {
            switch (mode)
            {
                case WorkingMode.Basic:
                {
                    this.stackApplications.Visibility = Visibility.Collapsed;
                    this.stackActions1.Visibility = Visibility.Collapsed;
                    this.stackActions2.Visibility = Visibility.Collapsed;

                    this.checkboxSyncZones.Visibility = Visibility.Visible;
                    break;
                }

                // Any WorkingMode value other than Basic lands here, so a newly added mode gets
                // the advanced layout unless it is given its own case.
                default:
                {
                    this.stackApplications.Visibility = Visibility.Visible;
                    this.stackActions1.Visibility = Visibility.Visible;
                    this.stackActions2.Visibility = Visibility.Visible;

                    this.checkboxSyncZones.Visibility = Visibility.Collapsed;
                    break;
                }
            }
        }

        private void onSelectAllZones(bool allZonesSelected)
        {
            // With no subscriber the change is dropped silently.
            if (this.selectAllZonesChanged != null)
            {
                this.selectAllZonesChanged(allZonesSelected);
            }
        }

        private void setTooltip(Button btn, String enableMsg, String disableMsg)
        {
            // Callers pass "sender as Button", which is null when the sender is not a Button, so
            // this returns and leaves the tooltip unchanged.
            if (btn == null)
            {
                return;
            }

            // For example, a disabled remove button gets disableMsg, which can say why the action
            // is unavailable, instead of the normal label.
            btn.ToolTip = btn.IsEnabled ? enableMsg : disableMsg;
        }

        #region Event Handlers

        private void selectAllZones(object sender, RoutedEventArgs e)
        {
            // The true/false split between these two handlers is the only thing that tells
            // subscribers whether zones were selected or cleared.
            onSelectAllZones(true);
        }

        private void unselectAllZones(object sender, RoutedEventArgs e)
        {
            onSelectAllZones(false);
        }

        private void addApplicationButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.addApplicationClicked != null)
            {
                this.addApplicationClicked();
            }
        }

        private void removeApplicationButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.removeApplicationClicked != null)
            {
                this.removeApplicationClicked();
            }
        }

        private void removeApplicationButton_ToolTipOpening(object sender, ToolTipEventArgs e)
        {
            // Runs just before the tooltip appears, so the text reflects IsEnabled at hover time
            // rather than at load time; it only fires on a disabled button because of the
            // SetShowOnDisabled calls in the constructor.
            this.setTooltip(sender as Button, Properties.Resources.RemoveApplication, Properties.Resources.RemoveApplicationDisabled);
        }

        private void addActionButton_ToolTipOpening(object sender, ToolTipEventArgs e)
        {
            this.setTooltip(sender as Button, Properties.Resources.AddAction, Properties.Resources.AddActionDisabled);
        }

        private void removeActionButton_ToolTipOpening(object sender, ToolTipEventArgs e)
        {
            this.setTooltip(sender as Button, Properties.Resources.RemoveAction, Properties.Resources.RemoveActionDisabled);
        }

        private void addActionButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.addActionClicked != null)
            {
                this.addActionClicked();
            }
        }

        private void removeActionButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.removeActionClicked != null)
            {
                this.removeActionClicked();
            }
        }

        private void buttonTempo_Click(object sender, RoutedEventArgs e)
        {
            // The tempo button raises IterationsClicked; the subscriber decides what to open.
            if (this.iterationsClicked != null)
            {
                this.iterationsClicked();
            }
        }
        #endregion
    }
}
