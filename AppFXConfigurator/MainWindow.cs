/*
 * The main configurator window keeps the configuration in a bindable property and passes menu,
 * list and mouse actions to the application presenter, selecting whatever list index the presenter
 * returns. Colors can be reordered within an event's color list, or moved between lists, by drag
 * and drop. The list where a drag began is kept in a field until the drop. An image is loaded from
 * a file and copied as bytes into the configuration. The displayed image is then rebuilt from
 * those bytes, so the configuration itself carries the picture.
 */
namespace AppFXConfigurator
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.ComponentModel;
    using System.Windows.Documents;
    using System.Windows.Ink;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using System.Windows.Media.Animation;
    using System.Windows.Shapes;
    using System.Windows.Threading;
    
    
    /// <summary>
    /// MainWindow
    /// </summary>
    public partial class MainWindow : System.Windows.Window {
        
        #region Fields
        
        /// <summary>
        /// The backing store for Configuration has no default value, so it stays null until
        /// refreshConfiguration runs in the constructor.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields", Justification="Dependency property provider.")]
        private static readonly System.Windows.DependencyProperty configurationProperty = System.Windows.DependencyProperty.Register("Configuration", typeof(LightFXConfigurator.Classes.Data.AppFXConfiguration), typeof(MainWindow));
        /// <summary>
        /// CanRemoveCategory and CanRemoveEvent start as false and are switched by the
        /// selection-change handlers, so anything bound to them stays off until an item is
        /// selected.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields", Justification="Dependency property provider.")]
        private static readonly System.Windows.DependencyProperty canRemoveCategoryProperty = System.Windows.DependencyProperty.Register("CanRemoveCategory", typeof(bool), typeof(MainWindow), new System.Windows.PropertyMetadata(false));
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields", Justification="Dependency property provider.")]
        private static readonly System.Windows.DependencyProperty canRemoveEventProperty = System.Windows.DependencyProperty.Register("CanRemoveEvent", typeof(bool), typeof(MainWindow), new System.Windows.PropertyMetadata(false));
        /// <summary>
        /// Holds the displayed image, whether loaded from a file or rebuilt from the
        /// configuration's byte buffer; it is null when there is none.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields", Justification="Dependency property provider.")]
        private static readonly System.Windows.DependencyProperty imageProperty = System.Windows.DependencyProperty.Register("Image", typeof(System.Windows.Media.Imaging.BitmapImage), typeof(MainWindow));
        /// <summary>
        /// The window reads Configuration from this presenter at construction and again after each
        /// Open, so the presenter decides which configuration is shown.
        /// </summary>
        private readonly  IApplicationPresenter appPresenter = new AppFXConfigurator.Classes.Presenters.ApplicationPresenter();
        private readonly  LightFXConfigurator.IImageLoader imageLoader = new LightFXConfigurator.Classes.Helpers.ImageLoader();
        /// <summary>
        /// Set when a drag starts, so that the drop handler can remove the moved color from the
        /// list it came from; it keeps the last drag source afterwards.
        /// </summary>
        private System.Windows.Controls.ListBox dragSource;
        /// <summary>
        /// The press position in window coordinates, compared against later mouse moves to decide
        /// when a drag begins.
        /// </summary>
        private System.Windows.Point startPoint;
        /// <summary>
        /// These scroll viewers are found in the list boxes' visual trees by the Loaded handler,
        /// and the insert handlers scroll them, so they rely on Loaded having run.
        /// </summary>
        private System.Windows.Controls.ScrollViewer categoryScrollViewer;
        private System.Windows.Controls.ScrollViewer eventsScrollViewer;
        
        #endregion
        
        #region Constructors
        
        /// <summary>
        /// The configuration is set before InitializeComponent, so bindings created from the markup
        /// see it at once.
        /// </summary>
        public MainWindow() {
            this.refreshConfiguration();
            this.InitializeComponent();
        }
        
        #endregion
        
        #region Properties
        
        public LightFXConfigurator.Classes.Data.AppFXConfiguration Configuration {
            get {
                return ((LightFXConfigurator.Classes.Data.AppFXConfiguration)(this.GetValue(configurationProperty)));
            }
            set {
                this.SetValue(configurationProperty, value);
            }
        }
        
        public bool CanRemoveCategory {
            get {
                return ((bool)(this.GetValue(canRemoveCategoryProperty)));
            }
            set {
                this.SetValue(canRemoveCategoryProperty, value);
            }
        }
        
        public bool CanRemoveEvent {
            get {
                return ((bool)(this.GetValue(canRemoveEventProperty)));
            }
            set {
                this.SetValue(canRemoveEventProperty, value);
            }
        }
        
        public System.Windows.Media.Imaging.BitmapImage Image {
            get {
                return ((System.Windows.Media.Imaging.BitmapImage)(this.GetValue(imageProperty)));
            }
            set {
                this.SetValue(imageProperty, value);
            }
        }
        
        /// <summary>
        /// The keys are fetched from the provider on every read and are not cached.
        /// </summary>
        public System.Collections.Generic.List<string> RegistryKeys {
            get {
                return LightFXConfigurator.Classes.RegistryKeysProvider.GetRegistryKeys();
            }
        }
        
        #endregion
        
        #region Methods

        /// <summary>
        /// Configuration is read again after Open to pick up what the presenter now holds, and the
        /// image is rebuilt from its stored bytes; a null or empty buffer clears it.
        /// </summary>
        private void processOpen() {
            this.appPresenter.Open();
            this.refreshConfiguration();
            this.loadImageFromBuffer(this.Configuration.Image);
        }

        private void processSave() {
            this.appPresenter.Save();
        }

        private void processSaveAs() {
            this.appPresenter.SaveAs();
        }

        private void refreshConfiguration() {
            this.Configuration = this.appPresenter.Configuration;
        }

        /// <summary>
        /// The presenter's returned index becomes the selection, and then the list scrolls to its
        /// end.
        /// </summary>
        private void processInsertEvent() {
            this.listboxEvents.SelectedIndex = this.appPresenter.InsertEvent();
            this.eventsScrollViewer.ScrollToEnd();
        }

        /// <summary>
        /// SelectedItems[0] needs at least one selected event; CanRemoveEvent reflects that same
        /// condition for the UI.
        /// </summary>
        private void processRemoveEvent() {
            this.listboxEvents.SelectedIndex = this.appPresenter.RemoveEvent(this.listboxEvents.SelectedItems[0] as LightFXConfigurator.Classes.Data.Event);
        }

        private void processInsertCategory() {
            this.listboxCategories.SelectedIndex = this.appPresenter.InsertCategory();
            this.categoryScrollViewer.ScrollToEnd();
        }

        private void processRemoveCategory() {
            // A category that is still in use is not removed; the user sees an error and the
            // selection stays as it was.
            if (this.appPresenter.IsCategoryInUse(this.listboxCategories.SelectedItems[0] as LightFXConfigurator.Classes.Data.Category)) {
                MessageBox.Show(Properties.Resources.RemovingCategoryError, Properties.Resources.Title, MessageBoxButton.OK, MessageBoxImage.Hand);
                return ;
            }

            this.listboxCategories.SelectedIndex = this.appPresenter.RemoveCategory(this.listboxCategories.SelectedItems[0] as LightFXConfigurator.Classes.Data.Category);
        }

        /// <summary>
        /// SelectedIndex is -1 when nothing is selected, which turns category removal off.
        /// </summary>
        private void processCategorySelectionChange() {
            this.CanRemoveCategory = !(this.listboxCategories.SelectedIndex == -1);
        }

        private void processEventSelectionChanged() {
            this.CanRemoveEvent = !(this.listboxEvents.SelectedIndex == -1);
        }

        /// <summary>
        /// The scroll viewers belong to the list boxes' templates, which are built by the time the
        /// window has loaded, so they are looked up here rather than in the constructor.
        /// </summary>
        private void processLoaded() {
            this.categoryScrollViewer = LightFXConfigurator.Classes.Helpers.Utils.GetDescendantByType(this.listboxCategories, typeof(ScrollViewer)) as ScrollViewer;
            this.eventsScrollViewer = LightFXConfigurator.Classes.Helpers.Utils.GetDescendantByType(this.listboxEvents, typeof(ScrollViewer)) as ScrollViewer;
        }

        private void processInsertColor(ListBox colors, LightFXConfigurator.Classes.Data.Event eventItem) {
            int result = this.appPresenter.InsertColor(eventItem);
            // A result of -1 means the presenter added nothing, so the selection and scrolling are
            // left alone.
            if (result == -1) {
                return ;
            }

            // The list's Tag holds its add button, which is scrolled into view after the new color
            // is selected.
            colors.SelectedIndex = result;

            (colors.Tag as System.Windows.Controls.Button).BringIntoView();
        }

        private void processRemoveColor(FrameworkElement element) {
            if (element == null) {
                return ;
            }

            // The remove button's Tag holds the color list it acts on; if the element or the tag
            // is missing, nothing happens.
            ListBox control = element.Tag as ListBox;
            if (control == null) {
                return ;
            }

            LightFXConfigurator.Classes.Data.Color color = control.SelectedItem as LightFXConfigurator.Classes.Data.Color;

            // With no color selected, the presenter is passed null; the index it returns becomes
            // the new selection.
            control.SelectedIndex = this.appPresenter.RemoveColor(color);
        }

        /// <summary>
        /// Reached on a double click on a color rectangle, whose DataContext is the Color item
        /// being edited.
        /// </summary>
        private void processEditColor(FrameworkElement rect) {
            LightFXConfigurator.Classes.Data.Color color = rect.DataContext as LightFXConfigurator.Classes.Data.Color;
            if (color == null) {
                return ;
            }

            // The presenter is given the current value and returns the value to store.
            color.Value = this.appPresenter.GetColor(color.Value);
            // The Fill binding is updated explicitly, so the rectangle shows the new value at
            // once.
            rect.GetBindingExpression(Rectangle.FillProperty).UpdateTarget();
        }

        private void processColorPreviewLeftMouseDown(System.Windows.Input.MouseButtonEventArgs e) {
            this.startPoint = e.GetPosition(null);
        }

        private void processColorMouseMove(object sender, System.Windows.Input.MouseEventArgs e) {
            if (e.LeftButton != MouseButtonState.Pressed) {
                return ;
            }

            Point mousePos = e.GetPosition(null);
            Vector diff = this.startPoint - mousePos;
            // A drag starts only once the pointer has moved past the system minimum on both axes;
            // e.g. with minimums of 4, a move of 10 across and 2 down starts no drag.
            if (Math.Abs(diff.X) > SystemParameters.MinimumHorizontalDragDistance && Math.Abs(diff.Y) > SystemParameters.MinimumVerticalDragDistance) {
                ListBox listBox = sender as ListBox;

                // Pressing on blank space in the list finds no item, so no drag begins.
                object data = this.getDataFromListBox(listBox, e.GetPosition(listBox));

                if (data != null) {
                    this.dragSource = listBox;

                    // The item itself is the drag data, and DoDragDrop does not return until the
                    // drop has finished.
                    DragDrop.DoDragDrop(listBox, data, DragDropEffects.Move);
                }
            }
        }

        /// <summary>
        /// Climbs from the element under the point through its visual parents until one is an item
        /// container of this list, then returns that container's item; reaching the list box itself
        /// means no item was hit and gives null.
        /// </summary>
        private object getDataFromListBox(ListBox source, Point point) {
            UIElement element = source.InputHitTest(point) as UIElement;
            if (element == null) {
                return null;
            }

            // ItemFromContainer returns UnsetValue for an element that is not a container, so
            // UnsetValue here means "not found yet".
            Object data = DependencyProperty.UnsetValue;
            while (data == DependencyProperty.UnsetValue) {
                if (element != null) {
                    data = source.ItemContainerGenerator.ItemFromContainer(element);
                    if (data == DependencyProperty.UnsetValue) {
                        element = VisualTreeHelper.GetParent(element) as UIElement;
                    }
                    if (element == source) {
                        return null;
                    }
                }
            }

            if (data == DependencyProperty.UnsetValue) {
                return null;
            }

            return data;
        }

        private void processColorDrop(object sender, System.Windows.DragEventArgs e) {
            ListBox colors = sender as ListBox;

            // Only a Color payload is accepted, and a drop with no recorded drag source is
            // ignored.
            LightFXConfigurator.Classes.Data.Color color = e.Data.GetData(typeof(LightFXConfigurator.Classes.Data.Color)) as LightFXConfigurator.Classes.Data.Color;
            if (color == null) {
                return ;
            }

            if (this.dragSource == null) {
                return ;
            }

            object target = this.getDataFromListBox(colors, e.GetPosition(colors));
            // Dropping a color onto itself changes nothing.
            if (color == target) {
                return ;
            }

            (this.dragSource.ItemsSource as System.Collections.IList).Remove(color);

            // The color is removed from the source list before it is inserted, so a move within
            // one list does not duplicate it; a drop on empty space puts it at the start.
            int targetIndex = target != null ? colors.Items.IndexOf(target) : 0;
            (colors.ItemsSource as System.Collections.IList).Insert(targetIndex, color);
        }

        private void processClosing(System.ComponentModel.CancelEventArgs e) {
            // When AskAndSave returns false, closing is cancelled and the window stays open.
            e.Cancel = !this.appPresenter.AskAndSave();
        }

        /// <summary>
        /// Returns false for an empty name, a missing file, or a file from which the loader gives
        /// no image.
        /// </summary>
        private bool loadImageFromName(string imageName) {
            if (string.IsNullOrEmpty(imageName) || System.IO.File.Exists(imageName) == false) {
                return false;
            }

            this.Image = this.imageLoader.FromFile(imageName);

            return this.Image != null;
        }

        /// <summary>
        /// A null or empty buffer clears the image without calling the loader.
        /// </summary>
        private void loadImageFromBuffer(byte[] buffer) {
            this.Image = buffer == null || buffer.Length == 0
                ? null
                : this.imageLoader.FromBuffer(buffer);
        }

        /// <summary>
        /// Copies the bytes of the image's source stream into the configuration; nothing is copied
        /// when there is no image or its stream is missing or empty.
        /// </summary>
        private void saveImageToConfig() {
            if (this.Image == null || this.Image.StreamSource == null || this.Image.StreamSource.Length <= 0) {
                return ;
            }

            // Disposing the reader also closes the image's StreamSource, which is why the caller
            // then rebuilds the image from the copied bytes.
            using (System.IO.BinaryReader reader = new System.IO.BinaryReader(this.Image.StreamSource)) {
                this.Configuration.Image = reader.ReadBytes((int) this.Image.StreamSource.Length);
            }
        }
        
        #endregion
        
        #region Events handlers
        
        private void save(object sender, RoutedEventArgs e) {
            this.processSave();
        }

        private void saveAs(object sender, RoutedEventArgs e) {
            this.processSaveAs();
        }

        private void close(object sender, RoutedEventArgs e) {
            this.Close();
        }

        private void open(object sender, RoutedEventArgs e) {
            this.processOpen();
        }

        private void insertEvent(object sender, RoutedEventArgs e) {
            this.processInsertEvent();
        }

        private void removeEvent(object sender, RoutedEventArgs e) {
            this.processRemoveEvent();
        }

        private void insertCategory(object sender, RoutedEventArgs e) {
            this.processInsertCategory();
        }

        private void removeCategory(object sender, RoutedEventArgs e) {
            this.processRemoveCategory();
        }

        private void listboxCategories_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e) {
            this.processCategorySelectionChange();
        }

        private void listboxEvent_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e) {
            this.processEventSelectionChanged();
        }

        private void loaded(object sender, RoutedEventArgs e) {
            this.processLoaded();
        }

        private void addColor(object sender, RoutedEventArgs e) {
            Button add = sender as Button;
            if (add == null) {
                return ;
            }

            // The add button's Tag is the color list to select in, and its DataContext is the
            // event that receives the new color.
            this.processInsertColor(add.Tag as ListBox, add.DataContext as LightFXConfigurator.Classes.Data.Event);
        }

        private void removeColor(object sender, RoutedEventArgs e) {
            this.processRemoveColor(sender as FrameworkElement);
        }

        private void color_LeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            // Only a double click opens the color editor.
            if (e.ClickCount == 2) {
                this.processEditColor(sender as Rectangle);
            }
        }

        private void listboxColor_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            this.processColorPreviewLeftMouseDown(e);
        }

        private void listboxColor_Drop(object sender, System.Windows.DragEventArgs e) {
            this.processColorDrop(sender, e);
        }

        private void listboxColor_MouseMove(object sender, System.Windows.Input.MouseEventArgs e) {
            this.processColorMouseMove(sender, e);
        }

        private void closing(object sender, System.ComponentModel.CancelEventArgs e) {
            this.processClosing(e);
        }

        private void loadImage(object sender, RoutedEventArgs e) {
            // A cancelled choice or an unreadable file stops here and leaves the configuration
            // unchanged.
            if (this.loadImageFromName(this.appPresenter.SelectFileNameForOpening(".png", "PNG images|*.png|All files|*.*")) == false) {
                return ;
            }

            // The order matters: the bytes are copied into the configuration first, and then the
            // displayed image is rebuilt from that copy, because copying closed the first image's
            // stream.
            this.saveImageToConfig();

            this.loadImageFromBuffer(this.Configuration.Image);
        }

        /// <summary>
        /// Clears both the displayed image and the stored bytes, so a later save keeps no image.
        /// </summary>
        private void removeImage(object sender, RoutedEventArgs e) {
            this.Image = null;
            this.Configuration.Image = null;
        }
        
        #endregion
    }
}
