/*
 * Lets a presenter set the main window's title.
 */
namespace GarriVel.GalraLix.Editor
{
    public interface EditorMainWindowView
    {
        void SetTitle(string title);
    }
}
