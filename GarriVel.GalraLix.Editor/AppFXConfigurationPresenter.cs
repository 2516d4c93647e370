/*
 * Presents one application's lighting-event configuration. InitData loads it with a missing flag,
 * RefreshColors updates one event's colors, and events report restore requests, data edits and
 * size changes.
 */
using System;
using GarriVel.GalraLix.Tools;
using LightFXConfigurator.Classes.Data;
using Action = System.Action;
namespace GarriVel.GalraLix.Editor
{
    public interface AppFXConfigurationPresenter
    {
        event EnabledStateChangeRequestedEventHandler EnabledStateChangeRequested;
        event Action<int> RestoreEvent;
        event Action SetAPIDataModified;
        event Action<double> SizeWasChanged;
        AppFXConfiguration CurrentAppFXConfig { get; }

        void InitData(AppFXConfiguration config, bool isMissing);
        void Expand();
        void Collapse();
        void RefreshColors(int eventID, uint[] colors);
    }
}
