/*
 * Raises controller-loaded and quick-change-theme updates between StartMonitoring and
 * StopMonitoring.
 */
using System;

namespace GarriVel.GalraLix.Editor
{
    public interface EditorEventManager
    {
        event EventHandler UpdateControllerLoadedArrived;
        event EventHandler UpdateQuickChangeActiveThemeSetArrived;

        void StopMonitoring();
        void StartMonitoring();
    }
}
