using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace GarriVel.GalraLix.Editor.Primitives
{
    /// <summary>
    /// The editor's left-hand menu: a list of navigation items, each of which may hold sub-items.
    /// </summary>
    public class Navigation : ItemsControl
    {
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is NavigationItem || item is NavigationSeparator;
        }
    }

    /// <summary>
    /// A checkable menu entry (Header, Tag); Click is raised when it is pressed, and it is shown
    /// checked until another entry is chosen. Its sub-items are shown below it.
    /// </summary>
    public class NavigationItem : HeaderedItemsControl
    {
        public static readonly RoutedEvent ClickEvent = ButtonBase.ClickEvent.AddOwner(typeof(NavigationItem));

        public static readonly DependencyProperty IsCheckedProperty =
            DependencyProperty.Register("IsChecked", typeof(bool), typeof(NavigationItem), new PropertyMetadata(false));

        public event RoutedEventHandler Click
        {
            add { AddHandler(ClickEvent, value); }
            remove { RemoveHandler(ClickEvent, value); }
        }

        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        public NavigationItem()
        {
            var header = new FrameworkElementFactory(typeof(ToggleButton));
            header.SetBinding(ContentControl.ContentProperty, new System.Windows.Data.Binding("Header") { RelativeSource = System.Windows.Data.RelativeSource.TemplatedParent });
            header.SetBinding(ToggleButton.IsCheckedProperty, new System.Windows.Data.Binding("IsChecked") { RelativeSource = System.Windows.Data.RelativeSource.TemplatedParent, Mode = System.Windows.Data.BindingMode.TwoWay });
            header.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(headerClick));

            var items = new FrameworkElementFactory(typeof(ItemsPresenter));
            items.SetValue(MarginProperty, new Thickness(12, 0, 0, 0));

            var panel = new FrameworkElementFactory(typeof(StackPanel));
            panel.AppendChild(header);
            panel.AppendChild(items);
            Template = new ControlTemplate(typeof(NavigationItem)) { VisualTree = panel };
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is NavigationItem || item is NavigationSeparator;
        }

        private void headerClick(object sender, RoutedEventArgs e)
        {
            if (e.OriginalSource != sender)
            {
                return;
            }
            e.Handled = true;
            IsChecked = true;
            RaiseEvent(new RoutedEventArgs(ClickEvent, this));
        }
    }

    /// <summary>
    /// A line between groups of navigation items; also marks where theme entries are inserted.
    /// </summary>
    public class NavigationSeparator : Separator
    {
    }

    /// <summary>
    /// A border whose content is shown only while it is opened.
    /// </summary>
    public class ExpandableBorder : Border
    {
        public static readonly DependencyProperty IsOpenedProperty =
            DependencyProperty.Register("IsOpened", typeof(bool), typeof(ExpandableBorder),
                                        new PropertyMetadata(true, (d, e) => ((ExpandableBorder)d).Visibility = (bool)e.NewValue ? Visibility.Visible : Visibility.Collapsed));

        public bool IsOpened
        {
            get { return (bool)GetValue(IsOpenedProperty); }
            set { SetValue(IsOpenedProperty, value); }
        }
    }

    /// <summary>
    /// A button drawn as underlined text, used for help links.
    /// </summary>
    public class Link : Button
    {
        public Link()
        {
            var text = new FrameworkElementFactory(typeof(TextBlock));
            text.SetBinding(TextBlock.TextProperty, new System.Windows.Data.Binding("Content") { RelativeSource = System.Windows.Data.RelativeSource.TemplatedParent });
            text.SetValue(TextBlock.TextDecorationsProperty, TextDecorations.Underline);
            Template = new ControlTemplate(typeof(Link)) { VisualTree = text };
            Cursor = System.Windows.Input.Cursors.Hand;
        }
    }
}
