#pragma warning disable 1591

namespace GarriVel.GalraLix.Editor.Controls {
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Windows;
    using System.Windows.Automation;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Documents;
    using System.Windows.Ink;
    using System.Windows.Markup;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Media3D;
    using System.Windows.Media.TextFormatting;
    using System.Windows.Shell;
    
    
    /// <summary>
    /// ZoneControl
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
    public class ZoneControl : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector, System.Windows.Markup.IStyleConnector {
        
        private GarriVel.GalraLix.Tools.Zones zones;
        
        private System.Windows.Controls.ScrollViewer zonesScrollViewer;
        
        private bool allZonesSelected;
        
        private static readonly System.Windows.DependencyProperty uiTextVisibilityProperty = System.Windows.DependencyProperty.Register("UITextVisibility", typeof(System.Windows.Visibility),
            typeof(GarriVel.GalraLix.Editor.Controls.ZoneControl));
        
        private GarriVel.GalraLix.Tools.MultipleSelectedZoneChangedEventHandler selectedZoneChanged;
        
        private GarriVel.GalraLix.Tools.PPSColorsChangedEventHandler ppsColorsChanged;
        
        private System.Action<bool> allZonesSelectedValueChanged;

        internal ZoneControl UserControl;
        
        internal System.Windows.Controls.ListBox listboxZones;
        
        private bool _contentLoaded;


        public bool AllZonesSelected {
            get {
                return allZonesSelected;
            }
            set {
                if (allZonesSelected == value)
                {
                    return;
                }
                allZonesSelected = value;
                if (allZonesSelectedValueChanged != null)
                    allZonesSelectedValueChanged(allZonesSelected);
            }
        }

        public Visibility UITextVisibility {
            get {
                return (Visibility)base.GetValue(uiTextVisibilityProperty);
            }
            set {
                SetValue(uiTextVisibilityProperty, value);
            }
        }

        public event GarriVel.GalraLix.Tools.MultipleSelectedZoneChangedEventHandler SelectedZoneChanged
        {
            add
            {
                GarriVel.GalraLix.Tools.MultipleSelectedZoneChangedEventHandler classScopedDelegate = this.selectedZoneChanged;
                GarriVel.GalraLix.Tools.MultipleSelectedZoneChangedEventHandler oldClassScopedDelegate;
                do
                {
                    oldClassScopedDelegate = classScopedDelegate;
                    GarriVel.GalraLix.Tools.MultipleSelectedZoneChangedEventHandler newClassScopedDelegate = ((GarriVel.GalraLix.Tools.MultipleSelectedZoneChangedEventHandler)(Delegate.Combine(oldClassScopedDelegate, value)));
                    classScopedDelegate = System.Threading.Interlocked.CompareExchange(ref this.selectedZoneChanged, newClassScopedDelegate, oldClassScopedDelegate);
                }
                while ((classScopedDelegate != oldClassScopedDelegate));
            }
            remove
            {
                GarriVel.GalraLix.Tools.MultipleSelectedZoneChangedEventHandler classScopedDelegate = this.selectedZoneChanged;
                GarriVel.GalraLix.Tools.MultipleSelectedZoneChangedEventHandler oldClassScopedDelegate;
                do
                {
                    oldClassScopedDelegate = classScopedDelegate;
                    GarriVel.GalraLix.Tools.MultipleSelectedZoneChangedEventHandler newClassScopedDelegate = ((GarriVel.GalraLix.Tools.MultipleSelectedZoneChangedEventHandler)(Delegate.Remove(oldClassScopedDelegate, value)));
                    classScopedDelegate = System.Threading.Interlocked.CompareExchange(ref this.selectedZoneChanged, newClassScopedDelegate, oldClassScopedDelegate);
                }
                while ((classScopedDelegate != oldClassScopedDelegate));
            }
        }

        public event GarriVel.GalraLix.Tools.PPSColorsChangedEventHandler PPSColorsChanged
        {
            add
            {
                GarriVel.GalraLix.Tools.PPSColorsChangedEventHandler classScopedDelegate = this.ppsColorsChanged;
                GarriVel.GalraLix.Tools.PPSColorsChangedEventHandler oldClassScopedDelegate;
                do
                {
                    oldClassScopedDelegate = classScopedDelegate;
                    GarriVel.GalraLix.Tools.PPSColorsChangedEventHandler newClassScopedDelegate = ((GarriVel.GalraLix.Tools.PPSColorsChangedEventHandler)(Delegate.Combine(oldClassScopedDelegate, value)));
                    classScopedDelegate = System.Threading.Interlocked.CompareExchange(ref this.ppsColorsChanged, newClassScopedDelegate, oldClassScopedDelegate);
                }
                while ((classScopedDelegate != oldClassScopedDelegate));
            }
            remove
            {
                GarriVel.GalraLix.Tools.PPSColorsChangedEventHandler classScopedDelegate = this.ppsColorsChanged;
                GarriVel.GalraLix.Tools.PPSColorsChangedEventHandler oldClassScopedDelegate;
                do
                {
                    oldClassScopedDelegate = classScopedDelegate;
                    GarriVel.GalraLix.Tools.PPSColorsChangedEventHandler newClassScopedDelegate = ((GarriVel.GalraLix.Tools.PPSColorsChangedEventHandler)(Delegate.Remove(oldClassScopedDelegate, value)));
                    classScopedDelegate = System.Threading.Interlocked.CompareExchange(ref this.ppsColorsChanged, newClassScopedDelegate, oldClassScopedDelegate);
                }
                while ((classScopedDelegate != oldClassScopedDelegate));
            }
        }

        public event System.Action<bool> AllZonesSelectedValueChanged
        {
            add
            {
                System.Action<bool> classScopedDelegate = this.allZonesSelectedValueChanged;
                System.Action<bool> oldClassScopedDelegate;
                do
                {
                    oldClassScopedDelegate = classScopedDelegate;
                    System.Action<bool> newClassScopedDelegate = ((System.Action<bool>)(Delegate.Combine(oldClassScopedDelegate, value)));
                    classScopedDelegate = System.Threading.Interlocked.CompareExchange(ref this.allZonesSelectedValueChanged, newClassScopedDelegate, oldClassScopedDelegate);
                }
                while ((classScopedDelegate != oldClassScopedDelegate));
            }
            remove
            {
                System.Action<bool> classScopedDelegate = this.allZonesSelectedValueChanged;
                System.Action<bool> oldClassScopedDelegate;
                do
                {
                    oldClassScopedDelegate = classScopedDelegate;
                    System.Action<bool> newClassScopedDelegate = ((System.Action<bool>)(Delegate.Remove(oldClassScopedDelegate, value)));
                    classScopedDelegate = System.Threading.Interlocked.CompareExchange(ref this.allZonesSelectedValueChanged, newClassScopedDelegate, oldClassScopedDelegate);
                }
                while ((classScopedDelegate != oldClassScopedDelegate));
            }
        }

        private System.Collections.Generic.SortedList<int, GarriVel.GalraLix.Editor.Classes.ZoneView> zoneViews = new System.Collections.Generic.SortedList<int, GarriVel.GalraLix.Editor.Classes.ZoneView>();


        public ZoneControl() {
            InitializeComponent();
        }

        public void InitData(GarriVel.GalraLix.Tools.Zones zoneList) {
            zones = zoneList;

            zoneViews = new System.Collections.Generic.SortedList<int, GarriVel.GalraLix.Editor.Classes.ZoneView>();
            if (zones != null)
                foreach (GarriVel.GalraLix.Tools.Zone z in zones) {
                    zoneViews.Add(z.ZoneID, new GarriVel.GalraLix.Editor.Classes.ZoneView(z));
                }
            AllZonesSelected = false;
            listboxZones.Visibility = zones == null ? Visibility.Collapsed : Visibility.Visible;
            listboxZones.ItemsSource = zoneViews.Values;
            zonesScrollViewer = (ScrollViewer)GarriVel.GalraLix.Tools.Utils.GetDescendantByName(listboxZones, "scrollViewerZones");
            listboxZones.SelectedIndex = -1;

            if (zones != null && zones.Count > 0) {
                SelectZone(0);
            }
        }

        public void SetColorToSelectedZones(Color primaryColor, Color secondaryColor) {
            foreach (var z in zoneViews.Values) {
                if (z.Selected) {
                    GarriVel.GalraLix.Tools.Zone zone = z.Zone;

                    if (zone.Fixed && (primaryColor == Colors.Black))
                        continue;

                    zone.SetColorsToFirstAction(primaryColor, secondaryColor);
                }
            }
        }

        public List<string> GetSelectedZones() {
            List<string> zoneNames = new List<string>();
            for (int i = 0; i < zoneViews.Count; i++) {
                if (zoneViews.Values[i].Selected)
                    zoneNames.Add(zoneViews.Values[i].Zone.Name);
            }
            return zoneNames;

        }

        public bool IsZoneSelected(GarriVel.GalraLix.Tools.Zone zone) {
            if (zone == null)
                return false;
            int index = zones.IndexOf(zone);
            return (index != -1) && zoneViews[zone.ZoneID].Selected;
        }

        private void onSelectedZoneChanged(List<String> zoneNames) {
            if (selectedZoneChanged != null)
                selectedZoneChanged(zoneNames);
        }

        public void SelectZone(int index) {
            AllZonesSelected = false;
            unSelectAllZoneViews();

            if (index == -1)
                return;

            zoneViews.Values[index].Selected = true;

            ListBoxItem item = (ListBoxItem)listboxZones.ItemContainerGenerator.ContainerFromIndex(index);
            if (item == null) {
                if (zonesScrollViewer != null)
                    zonesScrollViewer.ScrollToVerticalOffset(index);
            }
            else
                item.BringIntoView();

            if (zoneViews.Values[index].Zone.HasPseudoAction())
                selectAllPlayPowerStatus();


            fireOnSelectedZoneChange();

        }

        private void fireOnSelectedZoneChange() {
            onSelectedZoneChanged(GetSelectedZones());
        }

        public void SelectZone(GarriVel.GalraLix.Tools.Zone zone) {
            if (zone == null)
                return;

            foreach (var z in zoneViews.Values.Where(item => item.Zone == zone)) {
                SelectZone(zoneViews.Values.IndexOf(z));
            }
        }

        private void unSelectAllZoneViews() {
            foreach (var zoneView in zoneViews.Values) {
                zoneView.Selected = false;
            }
        }

        private void processZoneButtonFocus(RadioButton button) {
            if (button == null)
                return;

            var zoneView = button.DataContext as GarriVel.GalraLix.Editor.Classes.ZoneView;

            if (AllZonesSelected && zoneView != null
                && !zoneView.Zone.HasPseudoAction())
                return;

            SelectZone(zoneViews.Values.IndexOf(zoneView));
        }

        private void selectAllZonesButPlayPowerStatus() {
            foreach (var item in zoneViews.Values) {
                item.Selected = !item.Zone.HasPseudoAction();
            }
        }

        private void selectAllPlayPowerStatus() {
            foreach (var item in zoneViews.Values) {
                item.Selected = item.Zone.HasPseudoAction();
            }
        }

        public void FirstActionTypeChangedInSelectedZones(GarriVel.GalraLix.Tools.ActionEnum newActionType) {
            foreach (var z in zoneViews.Values) {
                if (z.Selected) {
                    GarriVel.GalraLix.Tools.Zone zone = z.Zone;

                    if (zone.Fixed || zone.HasPseudoAction())
                        continue;

                    zone.SetFirstActionTypeInSelectedZones(newActionType);
                }
            }
        }

        public void SelectAllZones() {
            if (zoneViews == null)
                return;
            AllZonesSelected = true;
            selectAllZonesButPlayPowerStatus();
            fireOnSelectedZoneChange();
        }

        public void UnselectAllZones() {
            AllZonesSelected = false;
            selectFirstZoneFirstAction();
            fireOnSelectedZoneChange();
        }

        private void selectFirstZoneFirstAction() {
            if (zones == null || zones.Count == 0)
                return;

            SelectZone(0);
        }

        private void selectionChanged(object sender, SelectionChangedEventArgs e) {
            SelectZone(listboxZones.SelectedIndex);
        }

        private void gotFocus(object sender, RoutedEventArgs e) {
            processZoneButtonFocus(sender as RadioButton);
        }

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/TorteRia;component/controls/zonecontrol.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\EditorWPF\Controls\ZoneControl.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.UserControl = ((GarriVel.GalraLix.Editor.Controls.ZoneControl)(target));
            return;
            case 4:
            this.listboxZones = ((System.Windows.Controls.ListBox)(target));
            
            #line 143 "..\..\..\EditorWPF\Controls\ZoneControl.xaml"
            this.listboxZones.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.selectionChanged);
            
            #line default
            #line hidden
            return;
            }
            this._contentLoaded = true;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IStyleConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 2:
            
            #line 120 "..\..\..\EditorWPF\Controls\ZoneControl.xaml"
            ((System.Windows.Controls.RadioButton)(target)).GotFocus += new System.Windows.RoutedEventHandler(this.gotFocus);
            
            #line default
            #line hidden
            break;
            case 3:
            
            #line 131 "..\..\..\EditorWPF\Controls\ZoneControl.xaml"
            ((System.Windows.Controls.RadioButton)(target)).GotFocus += new System.Windows.RoutedEventHandler(this.gotFocus);
            
            #line default
            #line hidden
            break;
            default:
            break;
            }
        }
    }
}

#pragma warning restore 1591
