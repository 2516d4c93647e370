/*
 * Lists registered games or apps, saves the selected configuration and reloads it from a theme or
 * from its original file. AppFXSelected reports which configuration was picked and a flag.
 */
using System;
using LightFXConfigurator;
using LightFXConfigurator.Classes.Data;
namespace GarriVel.GalraLix.Editor
{
    public interface AppFXPresenter
    {
        event Action<AppFXConfiguration, bool> AppFXSelected;
        event Action SetAPIDataModified;
        /// <summary>
        /// Subscribers return whether the change may proceed; with several subscribers, only the
        /// last one's return value reaches the raiser.
        /// </summary>
        event Func<bool> PermissionToChangeAppFXIsRequested;

        bool ThereAreRegisteredGames { get; }
        bool ThereAreRegisteredApps { get; }

        void LoadApps(LFX_ApplicationType appFXType);
        bool SaveSelectedApp(AppFXConfiguration appFXConfig);
        void ReloadCurrentAppFX();
        void ClearSelection();
        void SetNewSize(double newSize);

        uint[] ReloadEventFromID(int eventID);  //Reload color from theme

        void ReloadCurrentAppFXFromOriginalFile(); //Reload snapshot from current .afx
    }
}
