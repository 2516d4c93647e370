/*
 * Zone selector for a device: InitData loads zones, callers color or select zones, and events
 * report selection, power-status colors and select-all changes.
 */
using System;
using System.Windows.Media;
using GarriVel.GalraLix.Tools;

namespace GarriVel.GalraLix.Editor
{
    public interface BasicZonePresenter
    {
        event MultipleSelectedZoneChangedEventHandler SelectedZoneChanged;
        event PPSColorsChangedEventHandler PPSColorsChanged;
        event Action<bool> AllZonesSelectedValueChanged;

        void Clear();
        void InitData(Zones newZones);
        void SetColorToSelectedZones(Color primaryColor, Color secondaryColor);
        System.Collections.Generic.List<string> GetSelectedZones();
        void SelectZone(Zone zone);

        void FirstActionTypeChangedInSelectedZones(ActionEnum newActionType);
        void SelectAllZones();
        void UnselectAllZones();
    }
}
