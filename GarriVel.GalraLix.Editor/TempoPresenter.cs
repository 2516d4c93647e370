/*
 * Computes a new tempo value from model settings.
 */
using GarriVel.GalraLix.Tools;
namespace GarriVel.GalraLix.Editor
{
    public interface TempoPresenter
    {
        int GetNewTempoValue(ModelSettings modelSettings, int tempo);
    }
}
