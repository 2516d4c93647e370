using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace GarriVel.GalraLix.Tools.Classes.Repositories
{
    /// <summary>The theme files with one extension in one folder, by name. A missing folder throws.</summary>
    public abstract class FolderThemesRepositoryClass : ThemesRepository
    {
        protected abstract string Folder { get; }
        protected abstract string Extension { get; }

        public Dictionary<string, string> Themes
        {
            get
            {
                var themes = new Dictionary<string, string>();
                foreach (string file in Directory.GetFiles(Folder, "*" + Extension).OrderBy(f => f))
                {
                    themes[Path.GetFileNameWithoutExtension(file)] = Path.GetFullPath(file);
                }
                return themes;
            }
        }
    }

    /// <summary>The user's themes (.ath) under ApplicationSettings.MyDocumentsPath; none when that folder does not exist yet.</summary>
    public class UserThemesRepositoryClass : FolderThemesRepositoryClass
    {
        protected override string Folder
        {
            get
            {
                Directory.CreateDirectory(ApplicationSettings.MyDocumentsPath);
                return ApplicationSettings.MyDocumentsPath;
            }
        }

        protected override string Extension
        {
            get { return ThemeManager.THEMES_EXTENSION; }
        }
    }

    /// <summary>The themes shipped with the product (.apt) in ApplicationSettings.PredefinedThemesPath.</summary>
    public class PredifinedThemesRepositoryClass : FolderThemesRepositoryClass
    {
        protected override string Folder
        {
            get { return ApplicationSettings.PredefinedThemesPath; }
        }

        protected override string Extension
        {
            get { return ThemeManager.PREDEFINED_THEMES_EXTENSION; }
        }
    }
}
