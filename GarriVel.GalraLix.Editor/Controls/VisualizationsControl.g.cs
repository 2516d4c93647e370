#pragma warning disable 1591

namespace GarriVel.GalraLix.Editor.Controls {
    using System;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Automation;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Ink;
    using System.Windows.Input;
    using System.Windows.Markup;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Media3D;
    using System.Windows.Media.TextFormatting;
    using System.Windows.Shell;
    
    
    /// <summary>
    /// VisualizationsControl
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
    public class VisualizationsControl : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector, System.Windows.Markup.IStyleConnector {
        
        private GarriVel.GalraLix.Editor.Classes.VisualizationsTree branches;
        
        private GarriVel.GalraLix.Tools.WorkingMode workingMode;
        
        private GarriVel.GalraLix.Tools.CurrentVisualizationChangedEventHandler currentVisualizationChanged;
        
        internal System.Windows.Controls.TreeView treeViewVisualizations;
        
        private bool _contentLoaded;


        public event GarriVel.GalraLix.Tools.CurrentVisualizationChangedEventHandler CurrentVisualizationChanged
        {
            add
            {
                GarriVel.GalraLix.Tools.CurrentVisualizationChangedEventHandler classScopedDelegate = this.currentVisualizationChanged;
                GarriVel.GalraLix.Tools.CurrentVisualizationChangedEventHandler oldClassScopedDelegate;
                do
                {
                    oldClassScopedDelegate = classScopedDelegate;
                    GarriVel.GalraLix.Tools.CurrentVisualizationChangedEventHandler newClassScopedDelegate = ((GarriVel.GalraLix.Tools.CurrentVisualizationChangedEventHandler)(Delegate.Combine(oldClassScopedDelegate, value)));
                    classScopedDelegate = System.Threading.Interlocked.CompareExchange(ref this.currentVisualizationChanged, newClassScopedDelegate, oldClassScopedDelegate);
                }
                while ((classScopedDelegate != oldClassScopedDelegate));
            }
            remove
            {
                GarriVel.GalraLix.Tools.CurrentVisualizationChangedEventHandler classScopedDelegate = this.currentVisualizationChanged;
                GarriVel.GalraLix.Tools.CurrentVisualizationChangedEventHandler oldClassScopedDelegate;
                do
                {
                    oldClassScopedDelegate = classScopedDelegate;
                    GarriVel.GalraLix.Tools.CurrentVisualizationChangedEventHandler newClassScopedDelegate = ((GarriVel.GalraLix.Tools.CurrentVisualizationChangedEventHandler)(Delegate.Remove(oldClassScopedDelegate, value)));
                    classScopedDelegate = System.Threading.Interlocked.CompareExchange(ref this.currentVisualizationChanged, newClassScopedDelegate, oldClassScopedDelegate);
                }
                while ((classScopedDelegate != oldClassScopedDelegate));
            }
        }

        private bool firstTimeBranch = true;


        public VisualizationsControl() {
            InitializeComponent();
            treeViewVisualizations.ItemContainerGenerator.StatusChanged
                += BranchItemContainerGenerator_StatusChanged;
        }

        public void BranchItemContainerGenerator_StatusChanged(object sender, EventArgs e) {
            var generator = sender as ItemContainerGenerator;
            if (generator == null || generator.Status != System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated
                || branches == null || !firstTimeBranch)
                return;

            foreach (var branch in branches.Branches) {
                var branchContainer = generator.ContainerFromItem(branch) as TreeViewItem;
                if (branchContainer != null) {
                    branchContainer.IsExpanded = true;

                    if (branch.BranchType == GarriVel.GalraLix.Tools.BranchType.Native)
                        branchContainer.ItemContainerGenerator.StatusChanged
                            += VisualizationItemContainerGenerator_StatusChanged;
                }
            }
            firstTimeBranch = false;
        }

        public void VisualizationItemContainerGenerator_StatusChanged(object sender, EventArgs e) {
            var generator = sender as ItemContainerGenerator;
            if (generator == null
                || generator.Status != System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated || branches == null)
                return;

            SelectDefaultVisualization();


        }

        private void treeViewVisualizations_SelectedItemChanged(object sender, RoutedEventArgs e) {
            processSelectedItemChanged(((TreeView)sender).SelectedItem);
            e.Handled = true;
        }

        private void treeViewVisualizations_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e) {
            e.Handled = true;
        }

        private void textBlock_ToolTipOpening(object sender, ToolTipEventArgs e) {
            var textBlock = sender as TextBlock;
            if (textBlock == null)
                return;
            var formattedText = new FormattedText(textBlock.Text, System.Globalization.CultureInfo.CurrentCulture, textBlock.FlowDirection,
                new Typeface(textBlock.FontFamily, textBlock.FontStyle, textBlock.FontWeight, textBlock.FontStretch),
                textBlock.FontSize, textBlock.Foreground);
            if (formattedText.Width <= textBlock.RenderSize.Width)
                e.Handled = true;

        }

        public void InitData(GarriVel.GalraLix.Editor.Classes.VisualizationsTree visualizationTree, GarriVel.GalraLix.Tools.Visualizations visualizations) {
            firstTimeBranch = true;
            branches = visualizationTree;
            treeViewVisualizations.DataContext = visualizationTree;
        }

        public void SetWorkingMode(GarriVel.GalraLix.Tools.WorkingMode mode) {
            workingMode = mode;
        }

        public void SelectVisualization(int branchIndex, int visualizationIndex) {
            if (branches == null || branchIndex >= branches.Branches.Count || visualizationIndex >= branches.Branches[branchIndex].Visualizations.Count)
                return;

            TreeViewItem branchItem = treeViewVisualizations.ItemContainerGenerator.ContainerFromItem(branches.Branches[branchIndex]) as TreeViewItem;
            if (branchItem == null)
                return;

            TreeViewItem item = branchItem.ItemContainerGenerator.ContainerFromItem(branches.Branches[branchIndex].Visualizations[visualizationIndex]) as TreeViewItem;

            if (item != null && !item.IsFocused && workingMode == GarriVel.GalraLix.Tools.WorkingMode.Viewer)
                item.IsSelected = true;
        }

        public void SelectDefaultVisualization() {
            SelectVisualization(0, 0);
        }

        private void processSelectedItemChanged(object selectedItem) {
            GarriVel.GalraLix.Editor.Classes.BranchItem branchItem = selectedItem as GarriVel.GalraLix.Editor.Classes.BranchItem;


            if (branchItem != null) {
                int branchIndex = branches.Branches.IndexOf(branchItem);

                if (branchItem.BranchType != GarriVel.GalraLix.Tools.BranchType.None) {
                    SelectVisualization(branchIndex, 0);
                } else if (branchItem.Visualizations.Count > 0) {
                    SelectVisualization(branchIndex, 0);
                } else {
                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(SelectDefaultVisualization));
                }

            } else if (selectedItem is GarriVel.GalraLix.Tools.Visualization)
                onCurrentVisualizationChanged(selectedItem as GarriVel.GalraLix.Tools.Visualization);
            

        }

        private void onCurrentVisualizationChanged(GarriVel.GalraLix.Tools.Visualization currentVisualization) {
            if (currentVisualizationChanged != null)
                currentVisualizationChanged(currentVisualization);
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
            System.Uri resourceLocater = new System.Uri("/TorteRia;component/controls/visualizationscontrol.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\EditorWPF\Controls\VisualizationsControl.xaml"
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
            case 2:
            this.treeViewVisualizations = ((System.Windows.Controls.TreeView)(target));
            
            #line 129 "..\..\..\EditorWPF\Controls\VisualizationsControl.xaml"
            this.treeViewVisualizations.SelectedItemChanged += new System.Windows.RoutedPropertyChangedEventHandler<object>(this.treeViewVisualizations_SelectedItemChanged);
            
            #line default
            #line hidden
            
            #line 130 "..\..\..\EditorWPF\Controls\VisualizationsControl.xaml"
            this.treeViewVisualizations.PreviewMouseDoubleClick += new System.Windows.Input.MouseButtonEventHandler(this.treeViewVisualizations_PreviewMouseDoubleClick);
            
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
            case 1:
            System.Windows.Controls.TextBlock textBlock = ((System.Windows.Controls.TextBlock)(target));
            
            #line 154 "..\..\..\EditorWPF\Controls\VisualizationsControl.xaml"
            textBlock.ToolTipOpening += new System.Windows.Controls.ToolTipEventHandler(this.textBlock_ToolTipOpening);
            
            #line default
            #line hidden
            break;
            }
        }
    }
}

#pragma warning restore 1591
