/*
 * Lets the theme editor ask the user for a theme file path and confirm theme and configuration
 * changes. The path comes from an open dialog parented to the window that contains a given
 * element. Each prompt passes the upper-cased product name, a resource text, a question icon and a
 * button set to MsgBox.Show, then returns its result unchanged.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using GarriVel.GalraLix.Tools;
using GarriVel.Tools;
using GarriVel.GalraLix.Editor.Tools;
using GarriVel.GalraLix.Editor.Pages;

namespace GarriVel.GalraLix.Editor.Classes.Controllers
{
    public class FullThemeOperationsClass : ThemeOperations
    {
        /// <summary>
        /// The extension serves as the default extension and, prefixed with "*", as a filter
        /// pattern.
        /// </summary>
        public const string THEMES_EXTENSION = ".ath";
        public const string PREDEFINED_THEMES_EXTENSION = ".apt";

        #region publics
        public string GetThemeFullPath(DependencyObject startObject)
        {
            // For example, ".ath" becomes the pattern "*.ath" used in the filter label and entry.
            string openThemeFilter = String.Format("*{0}", THEMES_EXTENSION);
            string openPredefinedThemeFilter = String.Format("*{0}", PREDEFINED_THEMES_EXTENSION);

            //show open dialog
            CommonDialog openDlg = new CommonDialog();
            openDlg.DefaultExtension = THEMES_EXTENSION;
            openDlg.Filter.Add(new FilterEntry(String.Format("GalraLix Theme ({0})", openThemeFilter), openThemeFilter));
            openDlg.Filter.Add(new FilterEntry(String.Format("GalraLix Predifined Theme({0})", openPredefinedThemeFilter), openPredefinedThemeFilter));
            openDlg.InitialDirectory = ApplicationSettings.MyDocumentsPath;
            // The direct cast throws InvalidCastException if the top ancestor is not a Window.
            Window ancestorWindow = (Window)Utils.GetTopAncestor(startObject);
            // Callers must treat the empty string as "no file chosen" rather than as a path.
            if (openDlg.ShowOpen(ancestorWindow) == false)
            {
                return "";
            }

            return openDlg.FileName; 
        }

        public MsgBoxResult ShouldSaveChangesOnClosing(bool force)
        {
            // When force is true, Cancel is left out, so the user must answer Yes or No.
            MsgBoxButtons buttons = force ? MsgBoxButtons.YesNo : MsgBoxButtons.YesNoCancel;
            return MsgBox.Show(ApplicationSettings.ProductName.ToUpper(), Properties.Resources.SaveChangesQuestion, MsgBoxIcon.Question, buttons);
        }

        public MsgBoxResult ShouldRemoveDeviceFromTheme()
        {
            return MsgBox.Show(ApplicationSettings.ProductName.ToUpper(), Properties.Resources.RemoveDeviceFromToTheme, MsgBoxIcon.Question, MsgBoxButtons.YesNo);
        }

        public MsgBoxResult ShouldAddDeviceToTheme()
        {
            return MsgBox.Show(ApplicationSettings.ProductName.ToUpper(), Properties.Resources.AddDeviceToThemeQuestion, MsgBoxIcon.Question, MsgBoxButtons.YesNo);
        }

        public MsgBoxResult ShouldLoadQuickChangeActiveTheme()
        {
            return MsgBox.Show(ApplicationSettings.ProductName.ToUpper(), Properties.Resources.LoadQuickChangeActiveTheme, MsgBoxIcon.Question, MsgBoxButtons.YesNo);
        }

        public MsgBoxResult ShouldSaveChangesInAPIConfig(bool force)
        {
            MsgBoxButtons buttons = force ? MsgBoxButtons.YesNo : MsgBoxButtons.YesNoCancel;
            return MsgBox.Show(ApplicationSettings.ProductName.ToUpper(), Properties.Resources.SaveAPIChangesQuestion, MsgBoxIcon.Question, buttons);
        }

        /// <summary>
        /// Always true, so callers that check it always show their messages.
        /// </summary>
        public bool ShouldShowMessage()
        {
            return true;
        }
        #endregion

    }
}
