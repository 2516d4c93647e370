using System.Collections.Generic;
using System.Windows.Media;

namespace GarriVel.GalraLix.Tools
{
    // The notifications the editor's presenters, views and theme manager pass around.
    public delegate void ThemeModifiedChangedEventHandler();
    public delegate void ThemeNameChangedEventHandler();
    public delegate void PreviewDoneEventHandler();
    public delegate void CurrentVisualizationChangedEventHandler(Visualization currentVisualization);
    public delegate void MultipleSelectedZoneChangedEventHandler(List<string> zoneNames);
    public delegate void SelectedZoneChangedEventHandler(string zoneName);
    public delegate void SelectedZoneActionsChangedEventHandler(string zoneName);
    public delegate void ZoneColorChangedEventHandler(string zoneName, Color newColor);
    public delegate void PPSColorsChangedEventHandler(Color color1, Color color2);
    public delegate void EnabledStateChangeRequestedEventHandler(bool enabled);
    public delegate void DeviceSelectedChangedEventHandler(Device device);
    public delegate void SyncChangedEventHandler(bool sync);
    public delegate void ActionDataChangedEventHandler(Action action);
    public delegate void ButtonPressedEventHandler(bool accepted);
}
