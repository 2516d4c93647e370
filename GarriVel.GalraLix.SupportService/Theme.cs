/*
 * Read-only view of a theme: its name, path and origin flag.
 */
namespace GarriVel.GalraLix.SupportService
{
    public interface Theme
    {
        string Name { get; }
        string Path { get; }
        bool IsPredefined { get; }
    }
}
