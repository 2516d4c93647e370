/*
 * Code-behind for the theme editor user control: it mostly forwards user actions to a presenter
 * and reflects the results in the navigation menu and theme label. Construction runs in a fixed
 * order: XAML components are created first, then the save-button options, then the presenter, and
 * finally the user and predefined theme menu entries, which are read from that presenter. Open,
 * new-theme and API actions that fail uncheck the clicked item and re-check the one stored in
 * lastNavItemSelected. The dependency properties expose button-enabled and theme-availability
 * flags for bindings.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Windows.Documents;
using System.Windows.Shapes;
using System.Windows.Media.Animation;
using LightFXConfigurator;
using GarriVel.GalraLix.Editor.Classes;
using GarriVel.CC_PlugIn;
using GarriVel.GalraLix.Tools;
using GarriVel.GalraLix.Editor.Classes.ObjectFactories;
using System.IO;
using GarriVel.GalraLix.Editor.Classes.FXConverters;
using GarriVel.GalraLix.Editor.Primitives;
using ControlProperty = System.Windows.Shapes.Rectangle;
using LightFX.Events;
using LightFX.Exceptions;
using LightFX.Themes;
using System.Windows.Interop;

namespace GarriVel.GalraLix.Editor.Controls
{
    /// <summary>
    /// The inital class for the GalraLixEditor GUI.
    ///</summary>
    public partial class EditorCustomControl : CommandCenter_UserControl, IComponentConnector
    {
        /// <summary>
        /// Created by initPresenters during construction; most handlers below dereference it
        /// without a null check, so it must exist before any UI event fires.
        /// </summary>
        private GalraLixEditorPresenter afxEditorPresenter;
        /// <summary>
        /// The NavigationItem or ToggleButton whose action last succeeded, or null when there is
        /// none. reSelectLastItem re-checks it after a failed action, so the menu keeps showing the
        /// theme that is really open.
        /// </summary>
        private Object lastNavItemSelected;

        #region DEPENDENCY_PROPERTIES
        /// <summary>
        /// These are registered without metadata, so each defaults to false, the default for bool;
        /// the exception is IsSaveButtonEnabled.
        /// </summary>
        private static readonly DependencyProperty thereArePredefinedThemesProperty = DependencyProperty.Register("ThereArePredefinedThemes", typeof(bool), typeof(EditorCustomControl));
        private static readonly DependencyProperty thereAreUserThemesProperty = DependencyProperty.Register("ThereAreUserThemes", typeof(bool), typeof(EditorCustomControl));
        private static readonly DependencyProperty isApplyButtonEnabledProperty = DependencyProperty.Register("IsApplyButtonEnabled", typeof(bool), typeof(EditorCustomControl));
        private static readonly DependencyProperty isPreviewButtonEnabledProperty = DependencyProperty.Register("IsPreviewButtonEnabled", typeof(bool), typeof(EditorCustomControl));
        private static readonly DependencyProperty isCancelButtonEnabledProperty = DependencyProperty.Register("IsCancelButtonEnabled", typeof(bool), typeof(EditorCustomControl));
        /// <summary>
        /// Registered with metadata so the save button starts enabled before anything sets this
        /// flag.
        /// </summary>
        private static readonly DependencyProperty isSaveButtonEnabledProperty = DependencyProperty.Register("IsSaveButtonEnabled", typeof(bool), typeof(EditorCustomControl), new PropertyMetadata(true));
        private static readonly DependencyProperty isAPICancelButtonEnabledProperty = DependencyProperty.Register("IsAPICancelButtonEnabled", typeof(bool), typeof(EditorCustomControl));
        private static readonly DependencyProperty isAPISaveButtonEnabledProperty = DependencyProperty.Register("IsAPISaveButtonEnabled", typeof(bool), typeof(EditorCustomControl));
        private static readonly DependencyProperty isResetButtonEnabledProperty = DependencyProperty.Register("IsResetButtonEnabled", typeof(bool), typeof(EditorCustomControl));

        /// <summary>
        /// Indicates if exist predifined themes saved.
        /// </summary>
        public bool ThereArePredefinedThemes
        {
            // WPF bindings and XAML read and write the dependency property directly, so any logic
            // added to these wrappers would not run in those paths.
            get { return (bool)GetValue(thereArePredefinedThemesProperty); }
            set { SetValue(thereArePredefinedThemesProperty, value); }
        }

        /// <summary>
        /// Indicates if exist user themes saved.
        /// </summary>
        public bool ThereAreUserThemes
        {
            get { return (bool)GetValue(thereAreUserThemesProperty); }
            set { SetValue(thereAreUserThemesProperty, value); }
        }

        /// <summary>
        /// Indicates if the apply button is enabled or not.
        /// </summary>
        public bool IsApplyButtonEnabled
        {
            get { return (bool)GetValue(isApplyButtonEnabledProperty); }
            set { SetValue(isApplyButtonEnabledProperty, value); }
        }

        /// <summary>
        /// Indicates if the preview button is enabled or not.
        /// </summary>
        public bool IsPreviewButtonEnabled
        {
            get { return (bool)GetValue(isPreviewButtonEnabledProperty); }
            set { SetValue(isPreviewButtonEnabledProperty, value); }
        }

        /// <summary>
        /// Indicates if the cancel button is enabled or not.
        /// </summary>
        public bool IsCancelButtonEnabled
        {
            get { return (bool)GetValue(isCancelButtonEnabledProperty); }
            set { SetValue(isCancelButtonEnabledProperty, value); }
        }

        /// <summary>
        /// Indicates if the save button is enabled or not.
        /// </summary>
        public bool IsSaveButtonEnabled
        {
            get { return (bool)GetValue(isSaveButtonEnabledProperty); }
            set { SetValue(isSaveButtonEnabledProperty, value); }
        }

        /// <summary>
        /// Indicates if the cancel button for API is enabled or not.
        /// </summary>
        public bool IsAPICancelButtonEnabled
        {
            get { return (bool)GetValue(isAPICancelButtonEnabledProperty); }
            set { SetValue(isAPICancelButtonEnabledProperty, value); }
        }

        /// <summary>
        /// Indicates if the save button for API is enabled or not.
        /// </summary>
        public bool IsAPISaveButtonEnabled
        {
            get { return (bool)GetValue(isAPISaveButtonEnabledProperty); }
            set { SetValue(isAPISaveButtonEnabledProperty, value); }
        }

        /// <summary>
        /// Indicates if the Reset button is enabled or not.
        /// </summary>
        public bool IsResetButtonEnabled
        {
            get { return (bool)GetValue(isResetButtonEnabledProperty); }
            set { SetValue(isResetButtonEnabledProperty, value); }
        }
        #endregion

        #region CONSTRUCTORS
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public EditorCustomControl()
        {
            // The parameterless constructor lets the control be built without a plug-in, as XAML
            // and the designer require; loaded returns early in design mode.
            initialize();
        }

        /// <summary>
        /// Initializes a new instance with the specified plugIn.
        /// </summary>
        /// <param name="plugIn">The CommandCenterPlugIn.</param>
        public EditorCustomControl(ICommandCenterPlugIn plugIn)
            : base(plugIn)
        {
            // The base constructor receives the plug-in first, then the same initialization runs
            // as in the parameterless constructor.
            initialize();
        }
        #endregion

        #region PUBLIC_METHODS
        /// <summary>
        /// Indicates if the custom control could be closed.
        /// </summary>
        /// <param name="force">If true it force the close action.</param>
        /// <returns>True or False.</returns>
        public override Boolean Close(Boolean force)
        {
            // Passes showQuestion as true, so closing through the host can prompt; the result is
            // false when the theme is not closed or an exception occurs.
            return closeThemeAndDisposeClasses(true, force);
        }

        /// <summary>
        /// Opens a specified theme.
        /// </summary>
        /// <param name="themeName">The theme name.</param>
        public void OpenTheme(String themeName)
        {
            // Unlike the event handlers, this public entry point tolerates a missing presenter and
            // does nothing in that case.
            if (afxEditorPresenter != null)
            {
                // The boolean result is ignored here, so the navigation check state and
                // lastNavItemSelected are not updated by this call.
                afxEditorPresenter.OpenTheme(themeName, true, false);
            }
        }

        /// <summary>
        /// Indicates the device s3 mode support.
        /// </summary>
        /// <param name="s3Mode">If contains GalraLixAPI.AFX_DEVICE_S3 return true else false.</param>
        public void SetS3Mode(Boolean s3Mode)
        {
            if (afxEditorPresenter != null)
            {
                // Skipped silently when the presenter has not been created.
                afxEditorPresenter.S3Mode = s3Mode;
            }
        }

        /// <summary>
        /// Sets a specified option isEnabled state.
        /// </summary>
        /// <param name="option">The option.</param>
        /// <param name="isEnabled">Boolean to indicate if the option is enabled or not.</param>
        public void SetOptionIsEnabledState(String option, Boolean isEnabled)
        {
            // Option names are the ones set on buttonSave in initCustomControls.
            buttonSave.SetOptionIsEnabledState(option, isEnabled);
        }

        /// <summary>
        /// Gets all theme buttons.
        /// </summary>
        /// <returns>A ItemsCollection.</returns>
        public ItemCollection GetThemeButtons()
        {
            // The collection mixes separators and theme entries; saveLastNavItem scans it for the
            // checked entry.
            return navMyThemes.Items;
        }

        ///<summary>
        ///Sets the text for API in left Pane
        ///</summary>
        public void SetText(String title, String descrip, String helpLink)
        {
            // Sets the API pane title and description; the help link shows helpLink as its
            // content.
            textBlockAPITitle.Text = title;
            textBlockAPIDescription.Text = descrip;
            linkHelpAPITheme.Content = helpLink;
        }
        #endregion

        #region PRIVATE_METHODS
        /// <summary>
        /// The order of steps matters: InitializeComponent creates the named controls used by every
        /// later step, and the theme menus are filled from the presenter, so initPresenters must
        /// run before them.
        /// </summary>
        private void initialize()
        {
            // Required to initialize variables
            this.InitializeComponent();
            initCustomControls();
            initPresenters();
            initUserThemes();
            initPredefinedThemes();

        }

        private void initCustomControls()
        {
            // Two options, each labelled with a resource string in upper case and created enabled;
            // SetOptionIsEnabledState can change their state later.
            List<OptionIsEnabled> options = new List<OptionIsEnabled>()
            {
                new OptionIsEnabledClass(Properties.Resources.SaveThemeMenu.ToUpper(), true),
                new OptionIsEnabledClass(Properties.Resources.SaveAs.ToUpper(), true)
            };
            buttonSave.Options = options;
        }

        private void initPresenters()
        {
            afxEditorPresenter = EditorObjectFactory.NewGalraLixEditorCustomControlPresenter(this);
            // The handler is subscribed and then called once, so labelTheme shows the presenter's
            // current theme name right away, not only after the first change.
            afxEditorPresenter.ThemeNameChanged += themeNameChanged;
            themeNameChanged();
        }

        private void initUserThemes()
        {
            // Drives ThereAreUserThemes for bindings; when there are no user themes the menu is
            // left unchanged.
            ThereAreUserThemes = afxEditorPresenter.UserThemes.Count > 0;
            if (ThereAreUserThemes)
            {
                fillUserThemesMenu();
            }
        }

        private void fillUserThemesMenu()
        {
            // Entries go right after the separator, and the pre-increment keeps them in
            // enumeration order. Example: separator at index 3 gives entries at 4, 5 and 6. If the
            // separator is missing, IndexOf returns -1, so insertion starts at index 0.
            int index = navMyThemes.Items.IndexOf(navUserThemesSeparator);
            // Key becomes the visible header and Value the Tag. processOpenThemeClick casts the
            // Tag to String, so values must be strings or null.
            foreach (NavigationItem item in afxEditorPresenter.UserThemes.Select(theme => new NavigationItem { Header = theme.Key, Tag = theme.Value }))
            {
                item.Click += userThemeClick;
                navMyThemes.Items.Insert(++index, item);
            }
        }

        private void initPredefinedThemes()
        {
            ThereArePredefinedThemes = afxEditorPresenter.PredefinedThemes.Count > 0;
            if (ThereArePredefinedThemes)
            {
                fillPredefinedThemesMenu();
            }
        }

        private void fillPredefinedThemesMenu()
        {
            // Same insertion scheme as fillUserThemesMenu, anchored on the predefined-themes
            // separator.
            int index = navMyThemes.Items.IndexOf(navPredefinedThemesSeparator);
            foreach (NavigationItem item in afxEditorPresenter.PredefinedThemes.Select(theme => new NavigationItem { Header = theme.Key, Tag = theme.Value }))
            {
                item.Click += predefinedThemeClick;
                navMyThemes.Items.Insert(++index, item);
            }
        }

        private Boolean closeThemeAndDisposeClasses(Boolean showQuestion, Boolean force)
        {
            try
            {
                // Release runs only after CloseTheme reports success. Any exception from closing
                // or releasing is swallowed, and the method then returns false as if the close had
                // been refused.
                if (afxEditorPresenter.CloseTheme(showQuestion, force))
                {
                    if (afxEditorPresenter != null)
                    {
                        afxEditorPresenter.Release();
                    }

                    return true;
                }
            }
            catch { }

            return false;
        }

        private void processOpenThemeClick(FrameworkElement item)
        {
            // The Tag holds the value from the theme dictionary. Example: a failed open unchecks
            // the clicked item and re-checks the previously open one. A success records the
            // clicked item as the new fallback.
            if (!afxEditorPresenter.OpenTheme((String)item.Tag, true, false))
            {
                reSelectLastItem(item);
            }
            else
            {
                lastNavItemSelected = item;
            }
        }

        private void processAPIItemClick(NavigationItem item, LFX_ApplicationType appType)
        {
            // Same success and failure handling as processOpenThemeClick, but the action shows the
            // registered application effects for the given type.
            if (!afxEditorPresenter.ShowRegisteredAppFX(appType))
            {
                reSelectLastItem(item);
            }
            else
            {
                lastNavItemSelected = item;
            }
        }

        private void reSelectLastItem(Object newItem)
        {
            // Only NavigationItem and ToggleButton are handled; for any other type, including
            // null, no check state changes.
            if (newItem is NavigationItem)
            {
                (newItem as NavigationItem).IsChecked = false;
            }
            else if (newItem is ToggleButton)
            {
                (newItem as ToggleButton).IsChecked = false;
            }
            // With no earlier successful selection, the clicked item is just left unchecked.
            if (lastNavItemSelected == null)
            {
                return;
            }

            if (lastNavItemSelected is NavigationItem)
            {
                (lastNavItemSelected as NavigationItem).IsChecked = true;
            }
            else if (lastNavItemSelected is ToggleButton)
            {
                (lastNavItemSelected as ToggleButton).IsChecked = true;
            }

        }

        private void saveLastNavItem()
        {
            // Reset first, so the field stays null when no entry is checked.
            lastNavItemSelected = null;
            ItemCollection items = GetThemeButtons();
            NavigationItem navItem;

            // Only NavigationItem entries count, because the as-cast skips separators and other
            // items; the first checked entry wins.
            foreach (var item in items)
            {
                navItem = item as NavigationItem;

                if (navItem != null && navItem.IsChecked)
                {
                    lastNavItemSelected = navItem;
                    break;
                }
            }

        }
        #endregion

        #region EVENT_HANDLERS
        private void loaded(object sender, RoutedEventArgs e)
        {
            // The designer has no working presenter setup, so navigation initialization is skipped
            // there.
            if (ApplicationSettings.IsInDesignMode)
            {
               return;
            }
            //InitNavigation
              if (afxEditorPresenter.SetInitialTheme())
            {
                // IsChecked is a nullable bool, so an indeterminate (null) state counts as
                // unchecked and falls through to the menu scan.
                if (buttonActiveTheme.IsChecked.HasValue && buttonActiveTheme.IsChecked.Value)
                {
                    lastNavItemSelected = buttonActiveTheme;            
                }
                else
                {
                    saveLastNavItem();   
                }
            }
        }

        private void isVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Runs on every visibility change, in both directions.
            afxEditorPresenter.UpdateControllerQuickChangeMenu();
        }

        private void buttonActiveThemeClick(object sender, RoutedEventArgs e)
        {
            processOpenThemeClick(sender as ToggleButton);
        }

        private void userThemeClick(object sender, RoutedEventArgs e)
        {
            processOpenThemeClick(sender as NavigationItem);
        }

        private void predefinedThemeClick(object sender, RoutedEventArgs e)
        {
            processOpenThemeClick(sender as NavigationItem);
        }

        private void themeNameChanged()
        {
            // GetFileName drops the folder part of the path, for example "themes\\Blue.xml"
            // becomes "Blue.xml".
            labelTheme.Content = System.IO.Path.GetFileName(afxEditorPresenter.ThemeName);
        }

        private void navNewThemeClick(object sender, RoutedEventArgs e)
        {
            // A refused new theme restores the previous check state. A success clears the
            // fallback, because the new theme has no menu entry to re-check.
            if (!afxEditorPresenter.NewTheme())
            {
                reSelectLastItem(sender);
            }
            else
            {
                lastNavItemSelected = null;
            }
        }

        private void navBrowseThemesClick(object sender, RoutedEventArgs e)
        {
            // After a successful browse, the fallback is taken from whichever menu entry is now
            // checked; on failure nothing changes.
            if (afxEditorPresenter.BrowseForTheme())
            {
                saveLastNavItem();
            }
        }

        private void buttonCancelClick(object sender, RoutedEventArgs e)
        {
            afxEditorPresenter.CancelChanges();
        }

        private void buttonApplyClick(object sender, RoutedEventArgs e)
        {
            afxEditorPresenter.ApplyChanges();
        }

        /// <summary>
        /// Receives the option string chosen on the split save button, not routed event arguments.
        /// </summary>
        private void buttonSaveClick(String option)
        {
            afxEditorPresenter.SaveChangesUsingOption(option);
        }

        private void keyDown(object sender, KeyEventArgs e)
        {
            // Every key, including keys that do nothing, is passed to the presenter.
            afxEditorPresenter.ProcessKeyDown(e.Key);
        }

        private void buttonPreviewClick(object sender, RoutedEventArgs e)
        {
            afxEditorPresenter.ProcessPreview();
        }

        private void navGameThemesClick(object sender, RoutedEventArgs e)
        {
            // Game applications; navAppThemesClick uses the multimedia type through the same path.
            processAPIItemClick(sender as NavigationItem, LFX_ApplicationType.LFX_AppGame);
        }

        private void navAppThemesClick(object sender, RoutedEventArgs e)
        {
            processAPIItemClick(sender as NavigationItem, LFX_ApplicationType.LFX_AppMultimedia);
        }

        private void buttonAdvancedModeChecked(object sender, RoutedEventArgs e)
        {
            // Checking the toggle switches to advanced mode, and unchecking it switches back to
            // basic mode.
            afxEditorPresenter.ChangeThemeModeTo(WorkingMode.Advanced);
        }

        private void buttonAdvancedModeUnchecked(object sender, RoutedEventArgs e)
        {
            afxEditorPresenter.ChangeThemeModeTo(WorkingMode.Basic);
        }

        private void zoneLedMapGroupClicked(String groupID)
        {
            // Forwards the clicked zone group identifier unchanged.
            afxEditorPresenter.GroupClicked(groupID);
        }

        private void zoneLedMapIndependentLedClicked()
        {
            afxEditorPresenter.IndependentLedClicked();
        }

        private void buttonSaveAPIClick(object sender, RoutedEventArgs e)
        {
            afxEditorPresenter.SaveAPIConfig();
        }

        private void buttonCancelAPIClick(object sender, RoutedEventArgs e)
        {
            afxEditorPresenter.CancelAPIConfigChanges();
        }

        private void registeredAppsLoaded(object sender, RoutedEventArgs e)
        {
            // Runs when the registered-apps control is loaded and stores its maximum size at that
            // moment.
            registeredApps.SaveMaximumSize();
        }

        private void buttonHelpClick(object sender, RoutedEventArgs e)
        {
            afxEditorPresenter.OpenHelpFile();
        }

        private void buttonResetClick(object sender, RoutedEventArgs e)
        {
            afxEditorPresenter.ResetAllEvents();
        }

        private void linkHelpAPIThemeClick(object sender, RoutedEventArgs e)
        {
            // Opens the help file at a named topic, unlike buttonHelpClick, which opens it with no
            // topic.
            afxEditorPresenter.OpenHelpFile("What are application themes");
        }
        #endregion				
    }
}
