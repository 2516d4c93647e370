/*
 * One named option with an enabled flag.
 */
namespace GarriVel.GalraLix.Editor
{
    public interface OptionIsEnabled
    {
        string Option { get;}
        bool IsEnabled { get; set; }
    }
}
