/*
 * Declares the operations the main window hands off: opening and saving files, and adding or
 * removing events, categories and colors, where the int results become the window's new list
 * selection.
 */
namespace AppFXConfigurator
{
    using LightFXConfigurator.Classes.Data;

    public interface IApplicationPresenter {
        AppFXConfiguration Configuration { get; }

        void Open();
        bool Save();
        void SaveAs();

        bool AskAndSave();

        string SelectFileNameForOpening(string ext, string filter);

        int InsertEvent();
        int RemoveEvent(Event eventItem);

        int InsertCategory();
        bool IsCategoryInUse(Category category);
        int RemoveCategory(Category category);

        int InsertColor(Event eventItem);
        int RemoveColor(Color color);
        uint GetColor(uint value);
    }
}
