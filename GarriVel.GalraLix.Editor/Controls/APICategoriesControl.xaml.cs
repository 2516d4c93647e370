/*
 * Shows categories and their events in a tree and reports which event is current. When containers
 * are first generated after InitData, every category is expanded, and once the first category's
 * event containers exist, its first event is selected by default. Selecting a category moves the
 * selection to its first event, or clears it if the category has no events. Selecting an event
 * raises CurrentEventChanged. SelectCategory and SelectEvent drive the selection from code by
 * setting IsSelected on the generated TreeViewItem, which routes back through the same
 * selection-changed path.
 */
namespace GarriVel.GalraLix.Editor.Controls
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Markup;
    using System.Windows.Media;

    using GarriVel.GalraLix.Editor.Classes;

    using Event = LightFXConfigurator.Classes.Data.Event;

    public partial class APICategoriesControl : UserControl
    {
        private CategoriesTree branches;
        private Action<Event> currentEventChanged;
        /// <summary>
        /// Makes the expand-and-hook step in BranchItemContainerGenerator_StatusChanged run only
        /// once per InitData call; InitData sets it back to true.
        /// </summary>
        private bool firstTimeBranch = true;

        public event Action<Event> CurrentEventChanged
        {
            add { this.currentEventChanged = (Action<Event>)Delegate.Combine(this.currentEventChanged, value); }
            remove { this.currentEventChanged = (Action<Event>)Delegate.Remove(this.currentEventChanged, value); }
        }

        public APICategoriesControl()
        {
            this.InitializeComponent();
            this.treeViewCategories.ItemContainerGenerator.StatusChanged += this.BranchItemContainerGenerator_StatusChanged;
        }

        public Event SelectedEvent { get; private set; }

        public void InitData(CategoriesTree categoriesTree)
        {
            this.firstTimeBranch = true;
            this.branches = categoriesTree;
            this.treeViewCategories.DataContext = categoriesTree;
        }

        private void selectDefaultCategory()
        {
            this.SelectCategory(0, 0);
        }

        /// <summary>
        /// Selects an event by its position. The call is a silent no-op when the indexes are past
        /// the end, or when the category or event containers have not been generated yet. For
        /// example, eventIndex 2 in a category with two events returns at the bounds check.
        /// </summary>
        public void SelectCategory(int categoryIndex, int eventIndex)
        {
            if (this.branches == null || categoryIndex >= this.branches.Categories.Count ||
                eventIndex >= this.branches.Categories[categoryIndex].Events.Count)
            {
                return;
            }

            var treeViewItem = this.treeViewCategories.ItemContainerGenerator.ContainerFromItem(this.branches.Categories[categoryIndex]) as TreeViewItem;

            if(treeViewItem == null)
            {
                return;
            }

            treeViewItem = treeViewItem.ItemContainerGenerator.ContainerFromItem(this.branches.Categories[categoryIndex].Events[eventIndex]) as TreeViewItem;

            if(treeViewItem != null && !treeViewItem.IsFocused)
            {
                // Setting IsSelected raises SelectedItemChanged, which goes through
                // processSelectedItemChanged and notifies listeners of the event.
                treeViewItem.IsSelected = true;
            }
        }

        public void SelectEvent(Event selectedEvent)
        {
            if(selectedEvent == null)
            {
                // A null event means "fall back to the default", which is the first event of the
                // first category.
                this.selectDefaultCategory();
                return;
            }

            // Finds the owning category with Contains, so an event that is in no category is
            // ignored.
            var category = this.branches.Categories.FirstOrDefault(c => c.Events.Contains(selectedEvent));

            if(category == null)
            {
                return;
            }

            var categoryIndex = this.branches.Categories.IndexOf(category); 
            var eventIndex = this.branches.Categories[categoryIndex].Events.IndexOf(selectedEvent);

            this.SelectCategory(categoryIndex, eventIndex);
        }

        /// <summary>
        /// A category is never left as the current selection: selecting it either moves the
        /// selection to its first event or clears it. Either way, listeners only ever receive an
        /// Event or null.
        /// </summary>
        private void processSelectedItemChanged(object selectedItem)
        {
            var categorySelected = selectedItem as CategoryItem;
            if(categorySelected != null)
            {
                var categoryIndex = this.branches.Categories.IndexOf(categorySelected);
                if (categorySelected.Events.Count > 0)
                {
                    // Moving the selection to the event item raises SelectedItemChanged again,
                    // this time with an Event, which reaches the else branch.
                    this.SelectCategory(categoryIndex, 0);
                }
                else
                {
                    this.SelectNullCategory(selectedItem as CategoryItem);
                }
            }
            else if(selectedItem is Event)
            {
                this.onCurrentEventChanged(selectedItem as Event);
            }
        }

        /// <summary>
        /// Deselects a category that has no events and tells listeners that there is no current
        /// event.
        /// </summary>
        private void SelectNullCategory(CategoryItem selectedItem)
        {
            if (selectedItem == null)
            {
                return;
            }

            var treeViewItem = this.treeViewCategories.ItemContainerGenerator.ContainerFromItem(selectedItem) as TreeViewItem;

            if (treeViewItem == null)
            {
                return;
            }

            treeViewItem.IsSelected = false;
            this.onCurrentEventChanged(null);
        }

        private void onCurrentEventChanged(Event currentEvent)
        {
            if (this.currentEventChanged != null)
            {
                // SelectedEvent is updated only when CurrentEventChanged has subscribers, so
                // without subscribers it keeps its previous value.
                this.SelectedEvent = currentEvent;
                this.currentEventChanged(currentEvent);
            }
        }

        /// <summary>
        /// Runs whenever the category containers change status. Only after InitData, on the first
        /// ContainersGenerated status, does it expand every category. For the first category, it
        /// also hooks that category's own generator, because the default event can only be selected
        /// once its event containers exist.
        /// </summary>
        public void BranchItemContainerGenerator_StatusChanged(object sender, EventArgs e)
        {
            var itemContainer = sender as ItemContainerGenerator;

            if (itemContainer != null && (itemContainer.Status == GeneratorStatus.ContainersGenerated && this.branches != null && this.firstTimeBranch))
            {
                foreach (var categoryItem in this.branches.Categories)
                {
                    var item = itemContainer.ContainerFromItem(categoryItem) as TreeViewItem;

                    if (item != null)
                    {
                        item.IsExpanded = true;
                        if (this.branches.Categories.IndexOf(categoryItem) == 0)
                        {
                            item.ItemContainerGenerator.StatusChanged += this.VisualizationItemContainerGenerator_StatusChanged;
                        }
                    }
                }

                this.firstTimeBranch = false;
            }
        }

        /// <summary>
        /// Re-applies the default selection each time the first category's event containers reach
        /// ContainersGenerated; the handler is not removed in the code shown.
        /// </summary>
        public void VisualizationItemContainerGenerator_StatusChanged(object sender, EventArgs e)
        {
            var itemContainer = sender as ItemContainerGenerator;

            if (itemContainer != null && (itemContainer.Status == GeneratorStatus.ContainersGenerated && this.branches != null))
            {
                this.selectDefaultCategory();
            }
        }
        
        /// <summary>
        /// Shows the tooltip only when the text is clipped. The text is measured with the block's
        /// own font settings, and the tooltip is cancelled when that width fits. For example, text
        /// 80 units wide in a 120-unit block gets no tooltip.
        /// </summary>
        private void textBlock_ToolTipOpening(object sender, ToolTipEventArgs e)
        {
            var textBlock = sender as TextBlock;
            if (textBlock != null)
            {
                var formattedText = new FormattedText(textBlock.Text, CultureInfo.CurrentCulture, textBlock.FlowDirection, new Typeface(textBlock.FontFamily, textBlock.FontStyle, textBlock.FontWeight, textBlock.FontStretch), textBlock.FontSize, textBlock.Foreground);

                if (formattedText.Width <= textBlock.RenderSize.Width)
                {
                    e.Handled = true;
                }
            }
        }

        private void treeViewCategories_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            this.processSelectedItemChanged(((TreeView)sender).SelectedItem);
            // Marked handled so that the selection change does not travel further up the element
            // tree.
            e.Handled = true;
        }

        private void treeViewCategories_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Double-clicks in the tree are marked handled in the preview phase, so later handlers
            // on the route do not act on them.
            e.Handled = true;
        }
    }
}
