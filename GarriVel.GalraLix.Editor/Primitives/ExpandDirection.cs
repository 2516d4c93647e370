/*
 * Which dimension expands: width or height.
 */
namespace GarriVel.GalraLix.Editor.Primitives
{
    public enum ExpandDirection
    {
        Width = 0,
        Height = 1
    }
}
