using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Microsoft.Win32;

namespace GarriVel.GalraLix.Tools
{
    /// <summary>
    /// Holds one theme (file path and content) and the product's active theme
    /// (HKCU\Software\Cyberel\Cyberel GalraLix\ActiveTheme, value Theme). Used by the controller,
    /// the editor (which extends it) and the support service.
    /// </summary>
    public partial class ThemeManager : INotifyPropertyChanged
    {
        public const string THEMES_EXTENSION = ".ath";
        public const string PREDEFINED_THEMES_EXTENSION = ".apt";
        public const string ACTIVE_THEME_KEY = ApplicationSettings.REGISTRY_KEY + @"\ActiveTheme";
        public const string QUICK_CHANGE_THEME_NAME = "Quick Change";

        protected GalraLixDeviceRepository devices;
        protected ThemeData data;
        private bool isModified;

        public event PropertyChangedEventHandler PropertyChanged;

        public ThemeManager(GalraLixDeviceRepository devices)
        {
            this.devices = devices;
            Theme = "";
        }

        /// <summary>Full path of the theme held (empty when none).</summary>
        public string Theme { get; protected set; }

        public string ThemeName
        {
            get { return Path.GetFileNameWithoutExtension(Theme); }
        }

        public ThemeData Data
        {
            get { return data; }
        }

        public bool Empty
        {
            get { return data == null; }
        }

        public bool IsNewTheme { get; protected set; }

        public bool IsModified
        {
            get { return isModified; }
            set { isModified = value; onPropertyChanged("IsModified"); }
        }

        public WorkingMode ThemeMode
        {
            get { return data == null ? WorkingMode.Basic : data.Mode; }
            set
            {
                if (data != null && data.Mode != value)
                {
                    data.Mode = value;
                    IsModified = true;
                }
            }
        }

        public int ThemeTempo
        {
            get { return GetThemeTempo(); }
            set { SetThemeTempo(value); }
        }

        public virtual Visualization CurrentVisualization { get; set; }

        /// <summary>The user theme the controller's quick-change colours write and activate.</summary>
        public static string QuickChangeThemeFullName
        {
            get { return Path.Combine(ApplicationSettings.MyDocumentsPath, QUICK_CHANGE_THEME_NAME + THEMES_EXTENSION); }
        }

        public bool IsQuickChangeTheme
        {
            get { return samePath(Theme, QuickChangeThemeFullName); }
        }

        public bool IsQuickChangeThemeActive
        {
            get { return IsActiveTheme(QuickChangeThemeFullName); }
        }

        /// <summary>The active theme's path as stored; empty when none is set.</summary>
        public string ActiveThemeFullName
        {
            get
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(ACTIVE_THEME_KEY, false))
                {
                    return key == null ? "" : (key.GetValue("Theme") as string ?? "");
                }
            }
        }

        public bool IsActiveTheme(string themeFileName)
        {
            return !string.IsNullOrEmpty(themeFileName) && samePath(themeFileName, ActiveThemeFullName);
        }

        /// <summary>
        /// Valid when the file exists, is a theme and has a visualization for a model of a device
        /// present now; WrongModelError when it fits none; OtherError otherwise.
        /// </summary>
        public LoadingThemeResult IsValidTheme(string themeFileName)
        {
            ThemeData theme;
            return readTheme(themeFileName, out theme);
        }

        public bool SetThemeAsActive(string themeFileName)
        {
            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(ACTIVE_THEME_KEY))
                {
                    key.SetValue("Theme", Path.GetFullPath(themeFileName));
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>Holds the file's theme. A theme for other models is held too (WrongModelError); nothing is held on OtherError.</summary>
        public virtual LoadingThemeResult LoadTheme(string themeFileName)
        {
            ThemeData theme;
            LoadingThemeResult result = readTheme(themeFileName, out theme);
            if (result != LoadingThemeResult.OtherError)
            {
                data = theme;
                Theme = Path.GetFullPath(themeFileName);
                IsNewTheme = false;
                CurrentVisualization = mainVisualization();
                IsModified = false;
            }
            return result;
        }

        public LoadingThemeResult LoadActiveTheme()
        {
            return LoadTheme(ActiveThemeFullName);
        }

        /// <summary>Writes the held theme to the file, which becomes the held theme's path.</summary>
        public bool SaveTheme(string themeFileName, string themeName)
        {
            if (data == null || string.IsNullOrEmpty(themeFileName))
            {
                return false;
            }
            try
            {
                string folder = Path.GetDirectoryName(Path.GetFullPath(themeFileName));
                Directory.CreateDirectory(folder);
                ThemeFile.Save(data, themeFileName);
                Theme = Path.GetFullPath(themeFileName);
                IsNewTheme = false;
                IsModified = false;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>A new unsaved theme with the main visualization of every present device model, its zones without actions.</summary>
        public virtual bool CreateNewTheme(WorkingMode mode, int tempo)
        {
            data = new ThemeData(mode, tempo);
            foreach (string model in presentModels())
            {
                Visualization visualization = new Visualization(GetNextVisualizationID(), model, VisualizationType.Type1, "", 1, model);
                visualization.Zones = GetDefaultZones(model);
                data.Visualizations.Add(visualization);
            }
            Theme = "";
            IsNewTheme = true;
            CurrentVisualization = mainVisualization();
            IsModified = false;
            return true;
        }

        public void Clear()
        {
            data = null;
            Theme = "";
            IsNewTheme = false;
            CurrentVisualization = null;
            IsModified = false;
        }

        /// <summary>Gives the held theme another path without writing it.</summary>
        public void InternalRenameTheme(string themeFileName)
        {
            Theme = themeFileName ?? "";
        }

        public int GetThemeTempo()
        {
            return data == null ? 100 : data.Tempo;
        }

        public void SetThemeTempo(int tempo)
        {
            if (data != null && data.Tempo != tempo)
            {
                data.Tempo = tempo;
                IsModified = true;
            }
        }

        public bool HasVisualizations()
        {
            return data != null && data.Visualizations.Count > 0;
        }

        public Visualization GetVisualization(string model, string name)
        {
            return data == null ? null : data.Visualizations.Get(model, name);
        }

        public Visualization GetVisualization(string model, VisualizationType type)
        {
            return data == null ? null : data.Visualizations.Get(model, type);
        }

        public int GetNextVisualizationID()
        {
            return data == null || data.Visualizations.Count == 0 ? 1 : data.Visualizations.Max(v => v.ID) + 1;
        }

        public virtual void AddVisualization(Visualization visualization)
        {
            data.Visualizations.Add(visualization);
        }

        public void RemoveVisualization(Visualization visualization)
        {
            data.Visualizations.Remove(visualization);
            if (CurrentVisualization == visualization)
            {
                CurrentVisualization = null;
            }
        }

        public Visualizations GetVisualizationsCopyForModel(string model)
        {
            Visualizations copy = new Visualizations();
            if (data != null)
            {
                foreach (Visualization visualization in data.Visualizations.Where(v => v.Model == model))
                {
                    copy.Add(visualization.Duplicate());
                }
            }
            return copy;
        }

        /// <summary>The model's zones as its data defines them, without actions.</summary>
        public virtual Zones GetDefaultZones(string model)
        {
            return new ModelSettings(model).CreateZones();
        }

        /// <summary>Keeps only the first action of every zone, without loops (a basic theme).</summary>
        public void RemoveAdvancedSettings()
        {
            if (data == null)
            {
                return;
            }
            foreach (Zone zone in data.Visualizations.SelectMany(v => v.Zones))
            {
                while (zone.Actions.Count > 1)
                {
                    zone.Actions.RemoveAt(zone.Actions.Count - 1);
                }
                zone.Loop = false;
            }
        }

        protected LoadingThemeResult readTheme(string themeFileName, out ThemeData theme)
        {
            theme = null;
            try
            {
                if (string.IsNullOrEmpty(themeFileName) || !File.Exists(themeFileName))
                {
                    return LoadingThemeResult.OtherError;
                }
                theme = ThemeFile.Load(themeFileName);
            }
            catch (Exception)
            {
                return LoadingThemeResult.OtherError;
            }
            var models = presentModels();
            return theme.Visualizations.Any(v => models.Contains(v.Model)) ? LoadingThemeResult.Valid : LoadingThemeResult.WrongModelError;
        }

        private System.Collections.Generic.List<string> presentModels()
        {
            return devices == null ? new System.Collections.Generic.List<string>() : devices.PresentModels;
        }

        private Visualization mainVisualization()
        {
            if (data == null)
            {
                return null;
            }
            var models = presentModels();
            return data.Visualizations.FirstOrDefault(v => v.Type == VisualizationType.Type1 && models.Contains(v.Model))
                   ?? data.Visualizations.FirstOrDefault(v => v.Type == VisualizationType.Type1);
        }

        private static bool samePath(string a, string b)
        {
            if (string.IsNullOrEmpty(a) || string.IsNullOrEmpty(b))
            {
                return false;
            }
            try
            {
                return string.Equals(Path.GetFullPath(a), Path.GetFullPath(b), StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }

        protected void onPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
