using System.Collections.Generic;
using System.Windows;
using Microsoft.Win32;

namespace GarriVel.Tools
{
    /// <summary>
    /// Open / save file dialog over the system dialogs. FileName is the starting name and, after a confirmed
    /// dialog, the chosen full path.
    /// </summary>
    public class CommonDialog
    {
        private readonly List<FilterEntry> filter = new List<FilterEntry>();

        public List<FilterEntry> Filter
        {
            get { return filter; }
        }

        public string DefaultExtension { get; set; }
        public string InitialDirectory { get; set; }
        public string FileName { get; set; }

        public bool ShowOpen(Window owner)
        {
            return show(new OpenFileDialog(), owner);
        }

        public bool ShowSave(Window owner)
        {
            return show(new SaveFileDialog(), owner);
        }

        private bool show(FileDialog dialog, Window owner)
        {
            dialog.Filter = FilterEntry.Join(filter);
            dialog.DefaultExt = DefaultExtension;
            dialog.InitialDirectory = InitialDirectory;
            dialog.FileName = FileName;
            if (dialog.ShowDialog(owner) != true)
            {
                return false;
            }

            FileName = dialog.FileName;
            return true;
        }
    }
}
