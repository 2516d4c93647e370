/*
 * Modal dialog for picking an application. It fills one tree from the current user's and the
 * all-users Start menu Programs folders, shows it sorted by type and name, and lets the user
 * browse for an executable. OK, or a double-click on an application, stores the node in
 * ApplicationSelected and ends the dialog with true; Cancel ends it with false.
 */
using GarriVel.GalraLix.Editor.Classes;
using GarriVel.GalraLix.Editor.Properties;
using GarriVel.GalraLix.Tools;
using GarriVel.CC_PlugIn;
using GarriVel.Tools;
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace GarriVel.GalraLix.Editor.Xaml
{
    /// <summary>
    /// Interaction logic for ApplicationsWindows.xaml
    /// </summary>
    public partial class ApplicationsWindows : FXWindow
    {
        /// <summary>
        /// Folder identifier passed to SHGetSpecialFolderPath for the all-users Programs folder.
        /// </summary>
        const int CsidlCommonPrograms = 23;
        /// <summary>
        /// Capacity of the buffer SHGetSpecialFolderPath writes into; the API expects room for at
        /// least this many characters.
        /// </summary>
        const int MaxPath = 260;
        private readonly ApplicationsForest forest = new ApplicationsForest();
        private readonly ListCollectionView view;

        /// <summary>
        /// Remains null unless OK succeeds, so read it only after the dialog returned true.
        /// </summary>
        public ApplicationTreeNode ApplicationSelected { get; private set; }


        public ApplicationsWindows()
        {
            InitializeComponent();

            // The forest is filled before the view wraps it, so the first display holds both
            // folders' entries.
            populateTree();

            this.view = new ListCollectionView(this.forest);
            this.view.SortDescriptions.Add(new SortDescription("Type", ListSortDirection.Ascending));
            // Name only orders nodes of equal Type, so entries are grouped by type and
            // alphabetical inside each group.
            this.view.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));

            this.treeviewApplications.DataContext = this.view;
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            processCancelClick();
        }

        private void buttonOk_Click(object sender, RoutedEventArgs e)
        {
            processOkClick();
        }

        private void buttonBrowse_Click(object sender, RoutedEventArgs e)
        {
            processBrowseClick();
        }

        private void treeviewApplications_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            processMouseDoubleClick();
        }

        private void populateTree()
        {
            var userProgramsPath = Environment.GetFolderPath(Environment.SpecialFolder.Programs);
            this.forest.PopulateForestFrom(userProgramsPath);

            var sb = new StringBuilder(MaxPath);
            // No owner window; with fCreate false the folder is not created if it is absent.
            SHGetSpecialFolderPath(IntPtr.Zero, sb, CsidlCommonPrograms, false);
            var allUsersProgramsPath = sb.ToString();
            this.forest.PopulateForestFrom(allUsersProgramsPath);
        }

        /// <summary>
        /// [Out] marks the StringBuilder as a writable buffer that the shell fills with the path.
        /// </summary>
        [DllImport("shell32.dll", EntryPoint = "SHGetSpecialFolderPath")]
        private static extern bool SHGetSpecialFolderPath(IntPtr hwndOwner, [Out] StringBuilder lpszPath, int nFolder, bool fCreate);

        private void processCancelClick()
        {
            DialogResult = false;
            Close();
        }

        private void processOkClick()
        {
            var selectedItem = this.treeviewApplications.SelectedItem;
            var application = selectedItem as ApplicationTreeNode;

            // Rejects an empty selection, an item that is not an ApplicationTreeNode, and folders.
            // Any other node type passes, while a double-click needs Application.
            if (application == null || application.Type == ApplicationTreeNodeType.Folder)
            {
                // The dialog stays open after the message, so the user can pick again.
                MsgBox.Show(ApplicationSettings.ProductName.ToUpper(), Properties.Resources.ApplicationNotSelectedError);

                return;
            }

            // Set before DialogResult, so the value is in place when ShowDialog returns true.
            ApplicationSelected = application;
            DialogResult = true;
            Close();
        }

        private void processMouseDoubleClick()
        {
            var selectedItem = this.treeviewApplications.SelectedItem;
            var application = selectedItem as ApplicationTreeNode;

            // Double-clicking a folder or empty space does nothing here.
            if (application != null && application.Type == ApplicationTreeNodeType.Application)
            {
                processOkClick();
            }
        }

        private void processBrowseClick()
        {
            // The picker is limited to .exe files and opens in Program Files.
            var commonDialog = new CommonDialog { DefaultExtension = ".exe" };
            commonDialog.Filter.Add(new FilterEntry("exe(*.exe)", "*.exe"));
            commonDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);

            if (commonDialog.ShowOpen(this))
            {
                // For C:\Apps\tool.exe the node gets the name tool and the file name tool.exe; the
                // folder part is dropped.
                var name = Path.GetFileNameWithoutExtension(commonDialog.FileName);
                var fileName = Path.GetFileName(commonDialog.FileName);
                var application = new ApplicationTreeNode(ApplicationTreeNodeType.Application, name, fileName);

                this.forest.Add(application);

                // ContainerFromItem yields null when the node has no generated container yet, so
                // focus is only moved if one exists.
                TreeViewItem container = this.treeviewApplications.ItemContainerGenerator.ContainerFromItem(application) as TreeViewItem;
                if (container != null)
                {
                    container.Focus();
                }
            }
        }

        /// <summary>
        /// A left press anywhere on the window starts a drag.
        /// </summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            DragMove();
        }

        /// <summary>
        /// Button captions and the title come from localized resources, shown in upper case.
        /// </summary>
        protected override void SetCorrectLanguage()
        {
            this.buttonOk.Content = Properties.Resources.Ok.ToUpper();
            this.buttonCancel.Content = Properties.Resources.Cancel.ToUpper();
            this.buttonBrowse.Content = Properties.Resources.Browse.ToUpper();

            this.Title = Properties.Resources.Applications.ToUpper();
        }
    }
}
