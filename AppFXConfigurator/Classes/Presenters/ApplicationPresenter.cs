using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Categ = LightFXConfigurator.Classes.Data.Category;
using ConfFile = LightFXConfigurator.Classes.Data.AppFXConfiguration;
using Ev = LightFXConfigurator.Classes.Data.Event;
using Col = LightFXConfigurator.Classes.Data.Color;

namespace AppFXConfigurator.Classes.Presenters
{
	/// <summary>
	/// Представление для управления редатором настроек
	/// </summary>
	public class ApplicationPresenter : IApplicationPresenter
	{
		/// <summary>
		/// Конфигурация
		/// </summary>
		public ConfFile Configuration { get; private set; }

		/// <summary>
		/// Имя конфигурации
		/// </summary>
		private string fileName;
		/// <summary>
		/// Данные были изменены
		/// </summary>
		private bool isDirty;
		/// <summary>
		/// Представление для выбора цвета
		/// </summary>
		private readonly ISetColorPresenter colorPresenter = new SetColorPresenter();
		/// <summary>
		/// Игнорировать событие изменения данных
		/// </summary>
		private bool doNotProcessDataWasChangeEvent;

		/// <summary>
		/// Конструктор (инциализировать)
		/// </summary>
		public ApplicationPresenter()
		{
			// The constructor routes through the same setup as Open so the change handler is
			// attached from the start.
			initConfigurationClass(new ConfFile());
		}

		/// <summary>
		/// Загрузить настройки
		/// </summary>
		public void Open()
		{
			// Unsaved changes are offered for saving first; Cancel or a failed save stops the
			// open.
			if (!AskAndSave())
				return;

			// The chosen name is stored only once loading succeeds, so a cancelled dialog or a
			// failed load keeps the current file as the target of a later Save.
			var name = SelectFileNameForOpening(".afx", Properties.Resources.FilterValue);
			if (string.IsNullOrEmpty(name))
				return;

			try
			{
				// A null result from the deserializer becomes an empty configuration inside
				// initConfigurationClass.
				initConfigurationClass(deserializeConfigurationFile(name));
				fileName = name;
				// Cleared after the swap because loading may raise change events that would mark
				// the new data dirty.
				isDirty = false;
			}
			catch
			{
				MessageBox.Show(Properties.Resources.OpenFileError, Properties.Resources.Title, MessageBoxButton.OK, MessageBoxImage.Hand);
			}
		}
		/// <summary>
		/// Сохранить настройки
		/// </summary>
		/// <returns>Операция прошла успешно</returns>
		public bool Save()
		{
			// With no name yet, Save behaves like Save As; a cancelled dialog returns false so
			// callers abort.
			if (string.IsNullOrEmpty(fileName))
				fileName = selectFileNameForSaving();
			if (string.IsNullOrEmpty(fileName))
				return false;

			var result = false;
			try
			{
				result = new LightFXConfigurator.Classes.Serialization.ConfigFileSerializer().Serialize(Configuration, fileName);
				// The dirty flag clears only when the serializer reports success, so a failed save
				// keeps the prompt on exit.
				if (result)
					isDirty = false;
				else
					MessageBox.Show(Properties.Resources.SaveFileError, Properties.Resources.Title, MessageBoxButton.OK, MessageBoxImage.Hand);
			}
			catch
			{
				MessageBox.Show(Properties.Resources.SaveFileError, Properties.Resources.Title, MessageBoxButton.OK, MessageBoxImage.Hand);
			}
			return result;
		}
		/// <summary>
		/// Сохранить настройки в выбранном пользователем файле
		/// </summary>
		public void SaveAs()
		{
			// The name is replaced before saving, so cancelling the dialog leaves fileName empty
			// and the next Save asks again.
			fileName = selectFileNameForSaving();
			if (!string.IsNullOrEmpty(fileName))
				Save();
		}
		/// <summary>
		/// Спросить пользователя, следует ли сохранить конфигурацию
		/// </summary>
		/// <returns>true - процесс можно продолжить дальше, false - процес нужно отменить</returns>
		public bool AskAndSave()
		{
			if (!isDirty)
				return true;

			var question = string.Format(Properties.Resources.SaveChangesQuestion,
				string.IsNullOrEmpty(fileName) ? Properties.Resources.Untitled : fileName);
			var result = MessageBox.Show(question, Properties.Resources.Title, MessageBoxButton.YesNoCancel, MessageBoxImage.Question);

			// Yes continues only if the save succeeded; No discards the changes and continues.
			switch (result)
			{
				case MessageBoxResult.Cancel:
					return false;
				case MessageBoxResult.Yes:
					return Save();
				default:
					return true;
			}
		}

		/// <summary>
		/// Выбрать имя файла для открытия
		/// </summary>
		/// <param name="ext">Расширение файла</param>
		/// <param name="filter">Фильтр файлов для диалога</param>
		/// <returns>Имя файла</returns>
		public string SelectFileNameForOpening(string ext, string filter)
		{
			var dlg = new Microsoft.Win32.OpenFileDialog();
			dlg.DefaultExt = ext;
			dlg.Filter = filter;

			// ShowDialog returns a nullable bool; the empty string means the user cancelled.
			if (!dlg.ShowDialog().Value)
				return "";

			return dlg.FileName;
		}

		/// <summary>
		/// Вставить новое событие
		/// </summary>
		/// <returns>Позиция нового элемента в списке или -1 для ошибки</returns>
		public int InsertEvent()
		{
			// New IDs are one above the current maximum, so deleting the last event lets its ID be
			// reused. Example: IDs 1, 2, 5 give 6.
			var id = Configuration.Events.Count == 0 ? 1 : Configuration.Events.Max(x => x.ID) + 1;
			var newEvent = new Ev { ID = id };
			Configuration.Events.Add(newEvent);
			return Configuration.Events.IndexOf(newEvent);
		}
		/// <summary>
		/// Удалить событие
		/// </summary>
		/// <param name="eventItem">Удаляемое событие</param>
		/// <returns>Позиция следующего элемента в списке или -1 для ошибки</returns>
		public int RemoveEvent(Ev eventItem) => removeItem(Configuration.Events, eventItem);

		/// <summary>
		/// Вставить новую категорию
		/// </summary>
		/// <returns>Позиция нового элемента в списке или -1 для ошибки</returns>
		public int InsertCategory()
		{
			// Same ID rule as events: an empty list starts at 1.
			var id = Configuration.Categories.Count == 0 ? 1 : Configuration.Categories.Max(x => x.ID) + 1;
			var newCategory = new Categ { ID = id };
			Configuration.Categories.Add(newCategory);
			return Configuration.Categories.IndexOf(newCategory);
		}
		/// <summary>
		/// Категория используется
		/// </summary>
		/// <param name="category">Категория</param>
		/// <returns>Категория используется или нет</returns>
		public bool IsCategoryInUse(Categ category) => category != null && Configuration.Events.FirstOrDefault(x => x.Category == category.ID) != null;
		/// <summary>
		/// Удалить категорию
		/// </summary>
		/// <param name="category">Удаляемая категория</param>
		/// <returns>Позиция следующего элемента в списке или -1 для ошибки</returns>
		public int RemoveCategory(Categ category) => removeItem(Configuration.Categories, category);

		/// <summary>
		/// Вставить новый цвет
		/// </summary>
		/// <param name="eventItem">Событие</param>
		/// <returns>Позиция нового элемента в списке или -1 для ошибки</returns>
		public int InsertColor(Ev eventItem)
		{
			// Only events belonging to the current configuration accept colours.
			var eventIndex = Configuration.Events.IndexOf(eventItem);
			if (eventIndex == -1)
				return -1;

			// A cancelled colour dialog adds nothing and reports -1.
			if (!colorPresenter.GetColor())
				return -1;

			var newColor = new Col { Value = colorPresenter.Color };
			Configuration.Events[eventIndex].Colors.Add(newColor);
			return Configuration.Events[eventIndex].Colors.IndexOf(newColor);
		}
		/// <summary>
		/// Удалить цвет
		/// </summary>
		/// <param name="color">Цвет</param>
		/// <returns>Позиция следующего элемента в списке или -1 для ошибки</returns>
		public int RemoveColor(Col color)
		{
			// The owning event is found by searching every event's colour list.
			var eventItem = Configuration.Events.FirstOrDefault(e => e.Colors.Contains(color));
			if (eventItem == null)
				return -1;

			var index = eventItem.Colors.IndexOf(color);
			if (index == -1)
				return -1;

			eventItem.Colors.RemoveAt(index);
			// After removing the last item the index moves back by one; removing the only item
			// gives -1.
			if (index >= eventItem.Colors.Count)
				index = eventItem.Colors.Count - 1;
			return index;
		}
		/// <summary>
		/// Получить цвет
		/// </summary>
		/// <param name="value">Исходный цвет (HEX, ARGB)</param>
		/// <returns>Результат (HEX, ARGB)</returns>
		public uint GetColor(uint value)
		{
			// On cancel the original value is returned unchanged, so callers can assign the result
			// unconditionally.
			if (colorPresenter.GetColor(value))
				return colorPresenter.Color;
			return value;
		}

		/// <summary>
		/// Удаление элемента с сохранением позиции
		/// </summary>
		/// <typeparam name="T">Тип элемента</typeparam>
		/// <param name="list">Список</param>
		/// <param name="item">Удаляемый элемент</param>
		/// <returns>Индекс нового выпонения -1 - ошибка</returns>
		private int removeItem<T>(ObservableCollection<T> list, T item)
		{
			// An item not in the list gives -1 and Remove does nothing, so -1 comes back.
			var index = list.IndexOf(item);
			list.Remove(item);
			if (index >= list.Count)
				index = list.Count - 1;
			return index;
		}
		/// <summary>
		/// Выбрать имя файла для сохранения
		/// </summary>
		/// <returns>Имя файла</returns>
		private string selectFileNameForSaving()
		{
			var dlg = new Microsoft.Win32.SaveFileDialog();
			dlg.DefaultExt = ".afx";
			dlg.Filter = Properties.Resources.FilterValue;

			if (!dlg.ShowDialog().Value)
				return "";

			return dlg.FileName;
		}
		/// <summary>
		/// Десериализовать конфигурацию
		/// </summary>
		/// <param name="name">Имя файла</param>
		/// <returns>Объект конфигурации</returns>
		private ConfFile deserializeConfigurationFile(string name)
		{
			return new LightFXConfigurator.Classes.Serialization.ConfigFileDeserializer().Deserialize(name);
		}
		/// <summary>
		/// Инициализация класса конфигурации
		/// </summary>
		/// <param name="configuration">Класс конфигурации</param>
		private void initConfigurationClass(ConfFile configuration)
		{
			if (configuration == null)
				configuration = new ConfFile();

			// Change events raised while the new configuration is attached are ignored. The
			// previous configuration's handler is never detached.
			doNotProcessDataWasChangeEvent = true;
			Configuration = configuration;
			Configuration.DataWasChanged += dataWasChanged;
			doNotProcessDataWasChangeEvent = false;
		}
		/// <summary>
		/// Обработка изменения данных
		/// </summary>
		/// <param name="property">Имя свойства которое было изменено</param>
		private void processDataWasChanged(string property)
		{
			// Any property change, whatever its name, marks the configuration as needing a save.
			if (doNotProcessDataWasChangeEvent)
				return;

			isDirty = true;
		}
        /// <summary>
        /// Изменены данные
        /// </summary>
        /// <param name="property">Имя свойства которое было изменено</param>
        private void dataWasChanged(string property) => processDataWasChanged(property);
    }
}
