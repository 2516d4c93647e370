using GarriVel.GalraLix.Editor.Classes.Controllers;
using GarriVel.GalraLix.Editor.Classes.Presenters;
using GarriVel.GalraLix.Editor.Pages;
using GarriVel.GalraLix.Editor.Tools;
using GarriVel.GalraLix.Editor.Controls;
using GarriVel.GalraLix.Tools;
using GarriVel.GalraLix.Tools.Classes.Repositories;

namespace GarriVel.GalraLix.Editor.Classes.ObjectFactories
{
    /// <summary>
    /// Builds the editor's parts; the presenters and views ask here instead of naming the classes.
    /// </summary>
    public static class EditorObjectFactory
    {
        /// <summary>Interval of the on-screen preview timer before the theme's tempo is known.</summary>
        private const int DEFAULT_PREVIEW_INTERVAL = 100;

        public static GalraLixEditorPresenter NewGalraLixEditorCustomControlPresenter(EditorCustomControl view)
        {
            return new GalraLixEditorPresenterClass(view);
        }

        public static EditorMainWindowPresenterClass NewEditorMainWindowPresenter(EditorMainWindowView view)
        {
            return new EditorMainWindowPresenterClass { View = view, TitleProvider = new AppTitleProviderClass() };
        }

        public static EditorManagement NewEditorManagementClass(GalraLixDeviceRepository devices)
        {
            return new EditorManagementClass(devices);
        }

        public static EditorThemeManagerClass NewEditorThemeController(GalraLixDeviceRepository devices)
        {
            return new EditorThemeManagerClass(devices);
        }

        public static ThemesRepository NewPredefinedThemesRepository()
        {
            return new PredifinedThemesRepositoryClass();
        }

        public static ThemesRepository NewUserThemesRepository()
        {
            return new UserThemesRepositoryClass();
        }

        public static ThemeOperations NewThemeOperations()
        {
            return new FullThemeOperationsClass();
        }

        public static ControllerOperations NewControllerOperations()
        {
            return new ControllerOperationsClass();
        }

        public static RealTimePreviewManager NewRealTimePreviewManager()
        {
            return new RealTimePreviewManagerClass();
        }

        public static EditorEventManager NewEditorEventManager()
        {
            return new EditorEventManagerClass();
        }

        public static ModelSettings NewModelSettings(string model)
        {
            return new ModelSettings(model);
        }

        public static OnScreenPreviewManager NewOnScreenPreviewManager(ZoneLedMapControl control, int tempo)
        {
            return new OnScreenPreviewManagerClass(control, tempo == 0 ? DEFAULT_PREVIEW_INTERVAL : tempo);
        }

        public static DevicesPresenter NewDevicesPresenter(DevicesControl control)
        {
            return new DevicesPresenterClass(control);
        }

        public static BasicZonePresenter NewBasicZonePresenter(ZoneControl control)
        {
            return new BasicZonePresenterClass(control);
        }

        public static ActionColorWheelPresenter NewActionColorWheelPresenter(ActionColorPickerControl control)
        {
            return new ActionColorWheelPresenterClass(control);
        }

        public static BasicAndAdvancedOptionsContainerPresenter NewBasicAndAdvancedOptionsContainerPresenter(BasicAndAdvancedOptionsContainerControl control)
        {
            return new BasicAndAdvancedOptionsContainerPresenterClass(control);
        }

        public static VisualizationsPresenter NewVisualizationsPresenter(VisualizationsControl control, EditorManagement editorManagement)
        {
            return new VisualizationsPresenterClass(control, editorManagement);
        }

        public static ZoneActionsPresenter NewZoneActionsPresenter(ZonesActionsControl control)
        {
            return new ZoneActionsPresenterClass(control);
        }

        public static TempoPresenter NewTempoPresenter()
        {
            return new TempoPresenterClass();
        }

        public static AppFXPresenter NewAppFXPresenter(RegisteredAppsControl control)
        {
            return new AppFXPresenterClass(control);
        }

        public static AppFXConfigurationPresenter NewAppFXConfigurationPresenter(AppFXAPIConfigurationControl control, ActionColorPickerControl colorPicker)
        {
            return new AppFXConfigurationPresenterClass(control, colorPicker);
        }
    }
}
