/*
 * Lists the registered games or applications in a RegisteredAppsControl and relays selection, save
 * and reload requests for their configurations. The constructor discovers every registered entry
 * once into fullList. LoadApps then picks a type, shows a progress bar and starts a
 * BackgroundWorker, which reads each entry's user config file only while the cached list for that
 * type is empty. Each entry comes back through ReportProgress as an AppFXViewTransferDataClass and
 * is turned into a view item in the progress handler. The filled list goes to the control when the
 * worker completes. The worker and every handler read the shared selectedType, so it must stay
 * fixed while a load runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using GarriVel.GalraLix.Editor.Classes.Controllers;
using GarriVel.GalraLix.Editor.Controls;
using GarriVel.GalraLix.Tools;
using GarriVel.Tools;
using GarriVel.Tools.Classes;
using GarriVel.Tools.Classes.Presenters;
using LightFXConfigurator;
using LightFXConfigurator.Classes;
using LightFXConfigurator.Classes.Data;
using LightFXConfigurator.Classes.Factories;
using LightFXConfigurator.Classes.Helpers;
using LightFXConfigurator.Classes.Registration;
using LightFXConfigurator.Classes.Serialization;
using GarriVel.GalraLix.Editor.Properties;
using Action = System.Action;

namespace GarriVel.GalraLix.Editor.Classes.Presenters
{
    public class AppFXPresenterClass : AppFXsRegistrationFolderLocation, AppFXPresenter
    {
        private readonly BackgroundWorker worker = new BackgroundWorker();
        private readonly RegisteredAppsControl control;
        /// <summary>
        /// Every registered entry of both types, filled at construction and replaced after an
        /// unregister; the per-type view lists are built from it.
        /// </summary>
        private List<IAppFXData> fullList;
        private IConfigFileDeserializer configFileDeserializer;
        private IConfigFileSerializer configFileSerializer;
        private IImageLoader imageLoader;
        private IAppFXConfigurationReader appConfigReader;
        private AppFXValidatorClass appFXValidator;
        private LFX_ApplicationType selectedType;
        private ProgressBarPresenter progressBarPresenter;
        /// <summary>
        /// Per-type caches, created on the first LoadApps call for their type; a non-empty list
        /// makes loadAsync skip reading, so switching back to a type reuses the earlier results.
        /// </summary>
        private ObservableCollection<AppFXViewData> gameList;
        private ObservableCollection<AppFXViewData> appList;

        public bool ThereAreRegisteredGames
        { 
            get { return thereAreRegisteredAppOf(LFX_ApplicationType.FX_Game); }
        }
        public bool ThereAreRegisteredApps
        {
            get { return thereAreRegisteredAppOf(LFX_ApplicationType.FX_Application); }
        }

        /// <summary>
        /// With no subscriber, controlPermissionToChangeAppFXIsRequested grants the change.
        /// </summary>
        public event Func<bool> PermissionToChangeAppFXIsRequested;
        /// <summary>
        /// Receives the configuration read from the user config file, which is null when no path or
        /// file could be read, plus the entry's WasOriginallyMissing flag.
        /// </summary>
        public event Action<AppFXConfiguration, bool> AppFXSelected;
        public event Action SetAPIDataModified;

        public AppFXPresenterClass(RegisteredAppsControl control)
        {
            this.control = control;
            control.AppFXWasSelected += controlAppFXWasSelected;
            control.PermissionToChangeAppFXIsRequested += controlPermissionToChangeAppFXIsRequested;
            worker.DoWork += loadAsync;
            worker.RunWorkerCompleted += loadAsyncDone;
            worker.ProgressChanged += progressChanged;
            worker.WorkerReportsProgress = true;
            // In a new instance fullList is still null at this point, so discovery runs exactly
            // once per presenter.
            if (fullList == null)
            {
                IAppFXDiscovery discovery = new AppFXDiscovery();
                fullList = discovery.Discover().ToList();
            }
        }

        public void LoadApps(LFX_ApplicationType appFXType)
        {
            // The progress bar is found through the control, and both it and the image loader are
            // created on first use only.
            if (progressBarPresenter == null)
            {
                progressBarPresenter = new ProgressBarPresenterClass(ProgressBarFinderClass.FindProgressBar(control));
            }
            if (imageLoader == null)
                imageLoader = new ImageLoader();
            selectedType = appFXType;
            if (selectedType == LFX_ApplicationType.FX_Game)
            {
                if (gameList == null)
                    gameList = new ObservableCollection<AppFXViewData>();                
            }
            else if (selectedType == LFX_ApplicationType.FX_Application)
            {
                if (appList == null)
                    appList = new ObservableCollection<AppFXViewData>();
            }

            // total becomes the progress bar's maximum; readDataOfType reports a running count, so
            // three games report the values 1, 2 and 3.
            int total = fullList.Count(app => app.AppType == appFXType);
            progressBarPresenter.ShowProgressBar(Resources.Loading, 0, total);
            // RunWorkerAsync throws if the worker is still busy, so this must not be called again
            // while a load is running; loadAsync reads selectedType rather than this argument.
            worker.RunWorkerAsync(appFXType);
        }

        /// <summary>
        /// Runs on the worker thread; the deserializer, reader and validator are created here on
        /// first use, and other methods rely on that.
        /// </summary>
        private void readDataOfType(LFX_ApplicationType appFXType)
        {
            if (configFileDeserializer == null)
                configFileDeserializer = new ConfigFileDeserializer();
            if(appConfigReader == null)
                appConfigReader = Factory.CreateNewAppFXConfigurationReader();
            if (appFXValidator == null)
                appFXValidator = new AppFXValidatorClass();

            int count = 0;
            IEnumerable<IAppFXData> appFXsOfType = fullList.Where(app => app.AppType == appFXType);

            foreach (IAppFXData appFX in appFXsOfType)
            {
                // transferData stays null when no configuration could be read; the report still
                // advances the progress bar, and saveData ignores the null.
                AppFXViewTransferDataClass transferData = null;
                AppFXConfiguration configuration = readAppFXConfiguration(appFX.Name);
                if (configuration != null)
                {
                    // IsMissing is the negation of the validator's Exist check on the loaded
                    // configuration.
                    transferData = new AppFXViewTransferDataClass(appFX.Name, configuration.Name, configuration.Image, !appFXValidator.Exist(configuration));                    
                }
                // count is incremented before the report, so the first entry reports 1 and the
                // last reports the total counted in LoadApps.
                worker.ReportProgress(++count, transferData);
            }
        }

        private AppFXConfiguration readAppFXConfiguration(string appFXName)
        {
            string userConfigFile = getUserConfigurationFilePath(appFXName);
            if (!string.IsNullOrEmpty(userConfigFile))
                return configFileDeserializer.Deserialize(userConfigFile);
            return null;
        }

        private string getUserConfigurationFilePath(string appFXName)
        {
            StringBuilder path;
            // The reader gets a path capacity of 255, and any result other than LFX_Success
            // becomes "", which every caller treats as having no file.
            LFX_Result result = appConfigReader.GetUserConfigurationFilePath(appFXName, out path, 255);
            if (result != LFX_Result.LFX_Success)
                return "";
            return path.ToString();
        }

        /// <summary>
        /// Returns false for a null configuration, when nothing is selected or when no path is
        /// found; otherwise it returns the serializer's result.
        /// </summary>
        public bool SaveSelectedApp(AppFXConfiguration appFXConfig)
        {
            if (appFXConfig == null)
                return false;

            string appFXName = control.GetSelectedAppFXName();
            if (string.IsNullOrEmpty(appFXName))
                return false;
            string file = getUserConfigurationFilePath(appFXName);
            if (string.IsNullOrEmpty(file))
                return false;
            if (configFileSerializer == null)
                configFileSerializer = new ConfigFileSerializer();
            return configFileSerializer.Serialize(appFXConfig, file);
        }

        public void ReloadCurrentAppFX()
        {
            control.ReloadCurrentAppFX();
        }

        public void ReloadCurrentAppFXFromOriginalFile()
        {
            // Does nothing without a subscriber, or before a load has run, because the
            // deserializer is only created in readDataOfType.
            if (AppFXSelected == null || configFileDeserializer == null)
                return;

            AppFXViewData appFX = control.GetAppFXConfig();
            string appFXName = appFX.NameInConfigFile;
            bool wasOriginallyMissing = appFX.WasOriginallyMissing;
            // Yields "" when the list file cannot be read or has no entry with this name.
            string fileContent = readOriginalConfigFileFromList(appFXName);
            AppFXConfiguration configuration = configFileDeserializer.Deserialize(fileContent);
            // The reloaded configuration is published first and the modified notice raised after
            // it.
            AppFXSelected(configuration, wasOriginallyMissing);
            onSetAPIDataModified();
        }

        public void ClearSelection()
        {
            control.ClearSelection();
        }

        public void SetNewSize(double newSize)
        {
            control.SetNewSize(newSize);
        }

        public uint[] ReloadEventFromID(int eventID)
        {
            string appFXName = control.GetSelectedAppFXName();
            uint[] colors;
            uint keyPair;
            // appConfigReader is created in readDataOfType, so this relies on an earlier load;
            // only the colors are returned, keyPair is dropped, and a failed read gives null.
            LFX_Result result = appConfigReader.GetConfigurationEvent(appFXName, eventID, out colors, out keyPair, true);
            if (result != LFX_Result.LFX_Success)
                return null;
            return colors;
        }

        private void unregisterAppFX(AppFXViewData appFX)
        {
            new AppFXUnregister().Unregister(appFX.NameInConfigFile);
            // After unregistering by config name, the full list is rediscovered so the removed
            // entry is gone.
            fullList = new AppFXDiscovery().Discover().ToList();
            // Dropping the cache for the current type makes LoadApps create an empty list, so
            // loadAsync reads again instead of keeping the removed item.
            if (selectedType == LFX_ApplicationType.FX_Game)
                gameList = null;
            else
                appList = null;
            LoadApps(selectedType);
        }

        private bool thereAreRegisteredAppOf(LFX_ApplicationType type)
        {
            if (fullList == null)
                return false;
            // Any single entry of the type is enough to return true.
            return fullList.Count(x=>x.AppType == type) > 0;
        }

        private string readOriginalConfigFileFromList(string appName)
        {
            List<AppFXData> list = new ConfigFileListDeserializer().Deserialize(AppFXListFile);
            if (list == null)
                return "";
            // Find takes the first entry whose Name matches exactly.
            AppFXData data = list.Find(x => x.Name == appName);
            if (data != null)
                return data.OriginalConfigFile;
            return "";
        }

        private void onSetAPIDataModified()
        {
            if (SetAPIDataModified != null)
                SetAPIDataModified();
        }

        #region control events handle

        private void controlAppFXWasSelected(AppFXViewData appFX)
        {
            // For a missing entry the user is asked whether to unregister it; Yes unregisters and
            // reloads without raising a selection.
            if (appFX.IsMissing)
            {
                MsgBoxResult result = MsgBox.Show(ApplicationSettings.ProductName.ToUpper(),
                                               Resources.MissingAppFXQuestion, MsgBoxIcon.Question,
                                               MsgBoxButtons.YesNo);
                if (result == MsgBoxResult.Yes)
                {
                    unregisterAppFX(appFX);
                    return;
                }
                // Answering No clears IsMissing, so this view item is not asked about again, while
                // WasOriginallyMissing still reports its first state.
                appFX.IsMissing = false;
            }

            if (AppFXSelected != null)
            {
                // The configuration is read again from disk on each selection, so it reflects the
                // last save.
                AppFXConfiguration configuration = readAppFXConfiguration(appFX.NameInConfigFile);
                AppFXSelected(configuration, appFX.WasOriginallyMissing);
            }
        }

        private bool controlPermissionToChangeAppFXIsRequested()
        {
            // The subscriber is only called when one exists.
            return PermissionToChangeAppFXIsRequested == null || PermissionToChangeAppFXIsRequested();
        }

        #endregion

        #region private members work async
        private void loadAsync(object sender, DoWorkEventArgs e)
        {
            // The list is read only while the cache for the type is empty; any type other than
            // FX_Game uses the application list.
            switch (selectedType)
            {
                case LFX_ApplicationType.FX_Game:
                    if (gameList.Count ==0)
                        readDataOfType(selectedType);
                    break;
                default:
                    if (appList.Count == 0)
                        readDataOfType(selectedType);
                    break;
            }
        }

        private void loadAsyncDone(object sender, RunWorkerCompletedEventArgs e)
        {
            ObservableCollection<AppFXViewData> list;
            switch (selectedType)
            {
                case LFX_ApplicationType.FX_Game:
                    list = gameList;
                    break;
                default:
                    list = appList;
                    break;
            }
            // The list for selectedType is handed to the control whole once every reported entry
            // has been added.
            control.SetData(list);
            // Every type other than FX_Application gets the missing-games text.
            control.SetText(selectedType == LFX_ApplicationType.FX_Application ? Resources.MissingApps : Resources.MissingGames);
            progressBarPresenter.CloseProgressBar();
            // A read that failed on the worker is reported, so the list is not taken as complete.
            if (e.Error != null)
                MsgBox.Show(ApplicationSettings.ProductName.ToUpper(), e.Error.Message);
        }

        private void progressChanged(object sender, ProgressChangedEventArgs e)
        {
            // ProgressPercentage carries the running count from readDataOfType, not a percentage,
            // which matches the maximum set in LoadApps.
            saveData(e.UserState as AppFXViewTransferDataClass);
            progressBarPresenter.SetValue(e.ProgressPercentage);
        }

        private void saveData(AppFXViewTransferDataClass data)
        {
            if (data == null)
                return;
           
            System.Windows.Media.Imaging.BitmapImage image = null;
            // The image is decoded only when bytes exist; otherwise the view item gets a null
            // image.
            if (data.ImageBuffer != null)
                image = imageLoader.FromBuffer(data.ImageBuffer);
            // Entries of any type other than game or application are dropped.
            if (selectedType == LFX_ApplicationType.FX_Game)
            {
                gameList.Add(new AppFXViewDataClass(data.NameInConfigFile, data.AppName, image, data.IsMissing));
            }
            else if (selectedType == LFX_ApplicationType.FX_Application)
            {
                appList.Add(new AppFXViewDataClass(data.NameInConfigFile, data.AppName, image, data.IsMissing));
            }
        }
        #endregion
    }
}
