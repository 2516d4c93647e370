/*
 * Two layouts: detail and simple.
 */
namespace GarriVel.GalraLix.Editor.Controls
{
    public enum ViewType
    {
        Detail = 0,
        Simple = 1
    }
}
