/*
 * Edits the actions of the selected zone. It loads zones with the theme tempo, adds or removes
 * actions, takes permission flags and a color picker, and reports zone, color, power-status and
 * enabled-state changes.
 */
using System;
using GarriVel.GalraLix.Editor.Controls;
using GarriVel.GalraLix.Tools;

namespace GarriVel.GalraLix.Editor
{
    public interface ZoneActionsPresenter
    {
        event Action<String> SelectedZoneChanged;
        event ZoneColorChangedEventHandler ZoneColorChanged;
        event PPSColorsChangedEventHandler PPSColorsChanged;
        event EnabledStateChangeRequestedEventHandler EnabledStateChangeRequested;

        Zone SelectedZone { get; }
        bool AllowChangeLoop { set; }
        bool AllowAddActions { set; }
        bool AllowDeleteActions { set; }
        bool AllowChangeActions { set; }

        ActionColorPickerControl ActionControl { set; }
        void SelectZone(Zone zone);
        void ClearData();
        void InitData(Zones zones, int themeTempo);
        void AddActions();
        void RemoveAction(bool showMsg);
    }
}
