/*
 * Top-level editor presenter. It lists predefined and user themes as string dictionaries, then
 * opens, creates, browses for, applies, cancels and closes themes. It also forwards key presses
 * and preview requests, switches theme mode, handles group and LED clicks, and saves or cancels
 * API configuration.
 */
using System.Collections.Generic;
using System.Windows.Input;
using GarriVel.GalraLix.Tools;

namespace GarriVel.GalraLix.Editor
{
    public interface GalraLixEditorPresenter
    {
        event ThemeNameChangedEventHandler ThemeNameChanged;

        string ThemeName { get; }
        Dictionary<string, string> PredefinedThemes { get; }
        Dictionary<string, string> UserThemes { get; }
        bool S3Mode { get; set; }

        bool SetInitialTheme();
        /// <summary>
        /// force defaults to false, so a call with two arguments takes the non-forced path.
        /// </summary>
        bool OpenTheme(string themeName, bool showMsg, bool force = false);
        bool IsActiveTheme();
        bool NewTheme();
        bool BrowseForTheme();

        void Release();
        void ApplyChanges();
        void CancelChanges();
        void SaveChangesUsingOption(string option);
        void ProcessKeyDown(Key key);
        void ProcessPreview();

        bool ShowRegisteredAppFX(LightFXConfigurator.LFX_ApplicationType appFXType);

        void ChangeThemeModeTo(WorkingMode mode);
        void GroupClicked(string groupID);
        void IndependentLedClicked();

        bool CloseTheme(bool showQuestion, bool force);

        /// <summary>
        /// API configuration is saved or cancelled apart from the theme's ApplyChanges and
        /// CancelChanges.
        /// </summary>
        void SaveAPIConfig();
        void CancelAPIConfigChanges();

        void OpenHelpFile();
        void OpenHelpFile(string topic);

        void ResetAllEvents();
        void UpdateControllerQuickChangeMenu();
    }
}
