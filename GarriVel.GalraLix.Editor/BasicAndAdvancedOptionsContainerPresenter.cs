/*
 * Controls the option bar's buttons and reports their clicks. Most state is set-only and is pushed
 * in by the caller, but the two action buttons can also be read back.
 */
using System;
using System.Windows;
using GarriVel.GalraLix.Tools;
using Action = System.Action;

namespace GarriVel.GalraLix.Editor
{
    public interface BasicAndAdvancedOptionsContainerPresenter
    {
        event Action<bool> AllZonesSelectedChanged;

        event Action AddApplicationClicked;
        event Action RemoveApplicationClicked;

        event Action AddActionClicked;
        event Action RemoveActionClicked;

        event Action IterationsClicked;

        WorkingMode Mode { set; }
        bool IsEnabled { set; }
        Visibility Visibility { set; }

        bool IsEnabledAddApplicationButton { set; }
        bool IsEnabledRemoveApplicationButton { set; }
        bool IsEnabledRemoveActionButton { get; set; }
        bool IsEnabledAddActionButton { get; set; }

        void SelectAllZones(bool allZoneSelected);

        void SetTempoVisibility(bool supportTempo);
    }
}
