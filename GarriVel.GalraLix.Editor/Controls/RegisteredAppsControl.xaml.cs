/*
 * Shows the registered apps in a ListBox, or a text block when there are none, and reports each
 * accepted selection through AppFXWasSelected. Before a selection is accepted,
 * PermissionToChangeAppFXIsRequested may veto it, and the ListBox is then put back on the previous
 * item. selectedIndex holds the last accepted index apart from the ListBox's own, and it is what
 * the getters read. SaveMaximumSize records the full height once so SetNewSize can later shrink
 * the control by a given amount.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace GarriVel.GalraLix.Editor.Controls
{
    public partial class RegisteredAppsControl : UserControl
    {
        /// <summary>
        /// -1 means no accepted app; reset by SetData and set only when a selection passes
        /// canChangeAppFX.
        /// </summary>
        private int selectedIndex = -1;
        /// <summary>
        /// Set while the handler reverts a vetoed selection, so the SelectionChanged that revert
        /// raises is ignored.
        /// </summary>
        private bool processingSelectionChanged;
        private double maximumSize;

        public event Func<bool> PermissionToChangeAppFXIsRequested;
        public event Action<AppFXViewData> AppFXWasSelected;

        public RegisteredAppsControl()
        {
            InitializeComponent(); 
        }
         
        public void SetData(ObservableCollection<AppFXViewData> list)
        {
            listBoxAppInfo.Visibility = list.Count == 0 ? Visibility.Collapsed : Visibility.Visible;
            // Hidden, unlike Collapsed, keeps the text block's layout space while the list is
            // shown.
            textBlockMissingAppsInfo.Visibility = list.Count == 0 ? Visibility.Visible : Visibility.Hidden;

            // A new list clears the ListBox's selection, and the accepted selection with it.
            selectedIndex = -1;
            listBoxAppInfo.ItemsSource = list;
        }

        public void SetText(string text)
        {
            textBlockMissingAppsInfo.Text = text;
        }

        public string GetSelectedAppFXName()
        {
            return selectedIndex != -1 ? ((AppFXViewData)listBoxAppInfo.Items[selectedIndex]).NameInConfigFile : "";
        }

        public AppFXViewData GetAppFXConfig()
        {
            return selectedIndex != -1 ? (AppFXViewData)listBoxAppInfo.Items[selectedIndex] : null;
        }

        public void ReloadCurrentAppFX()
        {
            AppFXWasSelected(GetAppFXConfig());
        }

        public void ClearSelection()
        {
            listBoxAppInfo.SelectedIndex = -1;
        }

        public void SaveMaximumSize()
        {
            maximumSize = this.ActualHeight;
        }

        public void SetNewSize(double newSize)
        {
            // Zero means no height was recorded by SaveMaximumSize, so the resize is ignored.
            if (maximumSize == 0)
            {
                return;
            }

            this.Height = maximumSize - newSize;
            // E.g. maximumSize 500: newSize 0 gives Height 500 with Stretch; newSize 120 gives
            // Height 380 aligned to Top.
            this.VerticalAlignment = maximumSize == this.Height ? VerticalAlignment.Stretch : VerticalAlignment.Top;
        }

        private bool canChangeAppFX()
        {
            // No listeners means permission is granted; with several, the multicast call returns
            // only the last handler's result.
            return PermissionToChangeAppFXIsRequested == null || PermissionToChangeAppFXIsRequested();
        }

        private void listBoxAppInfo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (processingSelectionChanged)
            {
                return;
            }

            // A cleared selection returns here without touching selectedIndex, so the last
            // accepted app stays current.
            if (listBoxAppInfo.SelectedIndex == -1 || AppFXWasSelected == null)
            {
                return;
            }

            if (!canChangeAppFX())
            {
                if (e.RemovedItems.Count > 0)
                {
                    // RemovedItems[0] is the item being left; with no previous item there is
                    // nothing to restore.
                    var previousIndex = listBoxAppInfo.Items.IndexOf(e.RemovedItems[0]);

                    processingSelectionChanged = true;
                    listBoxAppInfo.SelectedIndex = previousIndex;
                    processingSelectionChanged = false;
                }
            }
            else
            {
                selectedIndex = listBoxAppInfo.SelectedIndex;

                AppFXWasSelected(GetAppFXConfig());
            }
        }
    }
}
