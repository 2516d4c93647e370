using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

namespace GarriVel.GalraLix.Editor.Classes
{
    public enum ApplicationTreeNodeType
    {
        Folder = 0,
        Application = 1
    }

    /// <summary>
    /// A program (or folder) offered by the application picker: shown Name, Type and the path
    /// the visualization keeps.
    /// </summary>
    public class ApplicationTreeNode
    {
        public ApplicationTreeNodeType Type { get; private set; }
        public string Name { get; private set; }
        public string FullPath { get; private set; }

        public ApplicationTreeNode(ApplicationTreeNodeType type, string name, string fullPath)
        {
            Type = type;
            Name = name;
            FullPath = fullPath;
        }
    }

    /// <summary>
    /// The programs of Start-menu folders: every shortcut or executable below a folder becomes an
    /// application node; a name already present is not added twice.
    /// </summary>
    public class ApplicationsForest : ObservableCollection<ApplicationTreeNode>
    {
        public void PopulateForestFrom(string folder)
        {
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
            {
                return;
            }

            var files = Directory.EnumerateFiles(folder, "*.*", SearchOption.AllDirectories)
                                 .Where(file => file.EndsWith(".lnk", System.StringComparison.OrdinalIgnoreCase)
                                             || file.EndsWith(".exe", System.StringComparison.OrdinalIgnoreCase));
            foreach (string file in files)
            {
                string name = Path.GetFileNameWithoutExtension(file);
                if (this.Any(node => node.Name == name))
                {
                    continue;
                }
                Add(new ApplicationTreeNode(ApplicationTreeNodeType.Application, name, file));
            }
        }
    }
}
