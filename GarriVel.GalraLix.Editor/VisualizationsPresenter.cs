/*
 * Manages a model's visualizations: it loads, adds, deletes and selects a default, and it reports
 * changes of the current one.
 */
using GarriVel.GalraLix.Tools;

namespace GarriVel.GalraLix.Editor
{
    public interface VisualizationsPresenter
    {
        event CurrentVisualizationChangedEventHandler CurrentVisualizationChanged;

        void Clear();
        void InitData(string model);
        void AddVisualization(string model);
        void DeleteVisualization();
        void SetSyncMode(bool sync);
        void SelectDefaultVisualization();
        void SetWorkingMode(WorkingMode mode);
    }
}
