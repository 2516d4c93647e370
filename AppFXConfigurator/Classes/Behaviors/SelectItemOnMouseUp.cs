using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace AppFXConfigurator.Classes.Behaviors
{
	/// <summary>
	/// Поведение для ListBoxItem, которое через событие MouseUp выделяет нажатый пункт
	/// </summary>
	public class SelectItemOnMouseUp : Behavior<ListBox>
	{
		#region свойство AllowUnselect
		/// <summary>
		/// Свойство - разрешить снятие выделения повторным нажатием
		/// </summary>
		public bool AllowUnselect { get { return (bool)GetValue(allowUnselectProperty); } set { SetValue(allowUnselectProperty, value); } }
		// Using a DependencyProperty as the backing store for AllowUnselect.  This enables animation, styling, binding, etc...
		private static readonly DependencyProperty allowUnselectProperty = DependencyProperty.Register("AllowUnselect", typeof(bool),
			typeof(SelectItemOnMouseUp), new PropertyMetadata(true));
		#endregion

		/// <summary>
		/// Пункты, выделенные до нажатия
		/// </summary>
		private IList selectedBeforePress = new ArrayList();

		/// <summary>
		/// Событие прицепилось
		/// </summary>
		protected override void OnAttached()
		{
			base.OnAttached();
			// The true flag also receives MouseUp events the ListBox has already marked handled,
			// since the list itself handles clicks.
			AssociatedObject.AddHandler(UIElement.MouseUpEvent, new RoutedEventHandler(released), true);
			AssociatedObject.AddHandler(UIElement.PreviewMouseDownEvent, new RoutedEventHandler(pressed), true);
		}
		/// <summary>
		/// Событие открепилось
		/// </summary>
		protected override void OnDetaching()
		{
			// A new delegate to the same method compares equal, so this removes the handler added
			// in OnAttached.
			AssociatedObject.RemoveHandler(UIElement.MouseUpEvent, new RoutedEventHandler(released));
			AssociatedObject.RemoveHandler(UIElement.PreviewMouseDownEvent, new RoutedEventHandler(pressed));
			base.OnDetaching();
		}

		/// <summary>
		/// Запомнить выделение до нажатия
		/// </summary>
		private void pressed(object s, RoutedEventArgs e)
		{
			// The list itself selects the pressed item on mouse-down, before MouseUp arrives.
			selectedBeforePress = new ArrayList(AssociatedObject.SelectedItems);
		}

		/// <summary>
		/// Обработка события нажатия на элемент списка
		/// </summary>
		/// <param name="s">sender</param>
		/// <param name="e">Аргументы</param>
		private void released(object s, RoutedEventArgs e)
		{
			if (!(e.OriginalSource is FrameworkElement))
				return;

			// The clicked element's DataContext is the bound item; clicks on empty space have none
			// and are ignored.
			var item = ((FrameworkElement)e.OriginalSource).DataContext;
			if (item == null)
				return;

			var container = AssociatedObject.ItemContainerGenerator.ContainerFromItem(item) as ListBoxItem;
			if (container == null)
				return;

			// With AllowUnselect, on by default, a click on an item that was selected before the
			// press clears it; otherwise clicks only select.
			container.IsSelected = AllowUnselect ? !selectedBeforePress.Contains(item) : true;
		}
	}
}
