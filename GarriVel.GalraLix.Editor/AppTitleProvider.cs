/*
 * Supplies the text used as the editor window's title.
 */
namespace GarriVel.GalraLix.Editor
{
    public interface AppTitleProvider
    {
        string Title { get; }
    }
}
