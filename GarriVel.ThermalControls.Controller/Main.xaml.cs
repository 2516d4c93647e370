namespace GarriVel.ThermalControls.Controller
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using GarriVel.CommandCenter.Tools;
    using GarriVel.CommandCenter.Tools.Classes;
    using GarriVel.CommandCenter.Tools.Classes.TaskbarIcon;
    using GarriVel.MasterIOBoard.Communication;
    using GarriVel.ThermalControls.Controller.Classes;
    using GarriVel.ThermalControls.Controller.Views;
    using GarriVel.ThermalControls.Domain;
    using GarriVel.ThermalControls.Domain.Classes;
    using GarriVel.ThermalControls.Domain.Profiles;
    using GarriVel.ThermalControls.Domain.Profiles.Classes.Factories;
    using GarriVel.ThermalControls.Tools;
    using GarriVel.ThermalControls.Tools.Classes;
    using GarriVel.ThermalControls.Tools.Enums;
    using GarriVel.Tools;

    /// <summary>
    /// Interaction logic for Main.xaml
    /// </summary>
    public partial class Main : Window
    {
        private const double GADGETLOCATION_LEFT = 10;
        private const double GADGETLOCATION_TOP = 10;
        private const int WM_POWERBROADCAST = 0x0218;
        private const int PBT_APMSUSPEND = 0x4;
        private const int PBT_APMRESUMEAUTOMATIC = 0x12;
        private const int WM_QUERYENDSESSION = 0x0011;

        private readonly TaskbarIconOperations taskbarIconOperations = FluxControllerObjectFactory.NewTaskbarIconOperations(ThermalControlsTaskbarIcon.Icon);
        private readonly ThermalMonitorHolder thermalMonitorHolder = ObjectFactory.NewThermalMonitorHolder();
        private readonly SettingsRegistryDataReader settingsReader = new SettingsRegistryDataReader();
        private readonly GadgetSentinelClass gadgetSentinel = new GadgetSentinelClass();
        private readonly CommunicationService communicationService = ObjectFactory.NewCommunicationService();
        private readonly ThermalNamedEvents thermalNamedEvents = new ThermalNamedEvents();
        private readonly Object criticalSection = new Object();

        private ContextMenu contextMenu = new ContextMenu();
        private ProfileManager profileManager;
        private List<FanID> writableFans;
        private ThermalDataSelectionControl thermalDataSelectionView;
        private Classes.EventManager eventManager;
        private MenuItem settingMenuItem;
        private GadgetsLayout defaultGadgetsLayout;

        public static volatile bool ProfilesEnabledByEvent = true;

        public delegate void RefreshProfilesContextMenuDelegate();

        public Main()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Handles the RefreshProfile event of the eventManager control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void eventManager_RefreshProfile(object sender, EventArgs e)
        {
            this.profileManager.Refresh();
        }

        /// <summary>
        /// Handles the Loaded event of the Window control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.processWindowsLoaded();
            this.thermalNamedEvents.Loaded();
        }

        /// <summary>
        /// Handles the Closing event of the Window control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.closingApplication();
        }

        /// <summary>
        /// Handles the Activated event of the Window control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void Window_Activated(object sender, EventArgs e)
        {
            // This window only hosts the message hook and owns the gadget windows, so it is hidden
            // every time it is activated.
            this.WindowState = System.Windows.WindowState.Minimized;
            this.Visibility = System.Windows.Visibility.Hidden;
        }

        /// <summary>
        /// Handles the AlienFluxEditorItem event of the trayIcon control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void trayIcon_AlienFluxEditorItem(object sender, EventArgs e)
        {
            this.alienFluxMenuItemClick();
        }

        /// <summary>
        /// Handles the SettingsItem event of the trayIcon control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void trayIcon_SettingsItem(object sender, EventArgs e)
        {
            this.processSettingsClick();
        }

        /// <summary>
        /// Handles the ArrangeGadgets event of the trayIcon control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void trayIcon_ArrangeGadgets(object sender, EventArgs e)
        {
            var menuItem = sender as MenuItem;
            if (menuItem != null)
            {
                // Reset first so that, when no item ends up checked, None is what gets stored in
                // the registry and arranging is skipped.
                this.defaultGadgetsLayout = GadgetsLayout.None;
                foreach (MenuItem mi in ((MenuItem)menuItem.Parent).Items)
                {
                    // Clicking the checked layout unchecks it and leaves the layout as None, so
                    // the menu acts as a set of radio items that can also all be off.
                    mi.IsChecked = mi == menuItem ? !mi.IsChecked : false;
                    if (mi.IsChecked)
                    {
                        this.defaultGadgetsLayout = (GadgetsLayout)mi.Tag;
                    }
                }

                SettingsRegistryHelper.SetRegistryGadgetsLayout(this.defaultGadgetsLayout);

                if (this.defaultGadgetsLayout != GadgetsLayout.None)
                {
                    this.arrangeGadgetsLayout(GADGETLOCATION_LEFT, GADGETLOCATION_TOP);
                }
            }
        }

        /// <summary>
        /// Handles the ChangeActiveProfile event of the trayIcon control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void trayIcon_ChangeActiveProfile(object sender, System.Windows.RoutedEventArgs e)
        {
            var menuItem = sender as MenuItem;
            // Clicking the already active profile does nothing, so the profile is not reapplied.
            if (menuItem != null && !menuItem.IsChecked)
            {
                foreach (object item in ((ContextMenu)menuItem.Parent).Items)
                {
                    var itemMenu = item as MenuItem;
                    if (itemMenu != null && itemMenu.Tag is Profile)
                    {
                        itemMenu.IsChecked = itemMenu == menuItem;
                    }
                }

                if (menuItem.Tag is Profile)
                {
                    // Applying the profile runs on a pool thread so the tray menu stays
                    // responsive; the menu check marks are updated first, before the change has
                    // actually taken effect.
                    System.Threading.ThreadPool.QueueUserWorkItem(this.makeProfileAsActive, menuItem.Tag);
                }
            }
        }

        /// <summary>
        /// Makes the profile as active.
        /// </summary>
        /// <param name="threadContext">The thread context.</param>
        private void makeProfileAsActive(object threadContext)
        {
            // The named event is raised before the profile is applied, so listeners are told of
            // the change before MakeProfileAsActive runs.
            this.thermalNamedEvents.ActiveProfileChanged();
            var profile = (Profile)threadContext;
            this.profileManager.MakeProfileAsActive(profile);
            this.profileManager.Refresh();
        }

        /// <summary>
        /// Handles the Exit event of the trayIcon control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void trayIcon_Exit(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Handles the TaskbarIcon_TrayMouseDoubleClick event of the taskbarIcon control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void taskbarIcon_TrayMouseDoubleClick(object sender, RoutedEventArgs e)
        {
            this.alienFluxMenuItemClick();
        }

        /// <summary>
        /// Handles the GadgetAdded event of the gadgetSentinel control.
        /// </summary>
        /// <param name="data">The gadget data.</param>
        private void gadgetSentinel_GadgetAdded(GadgetData data)
        {
            // Sentinel events arrive on a non-UI thread, and windows can only be created and
            // closed on the dispatcher thread that owns this window.
            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action<GadgetData>(this.addGadget), data);
        }

        /// <summary>
        /// Handles the GadgetRemoved event of the gadgetSentinel control.
        /// </summary>
        /// <param name="data">The gadget data.</param>
        private void gadgetSentinel_GadgetRemoved(GadgetData data)
        {
            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action<GadgetData>(this.processGadgetRemoved), data);
        }

        /// <summary>
        /// Handles the MonitorUpdated event of the monitor control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void monitor_Updated(object sender, EventArgs e)
        {
            // Invoke is synchronous, so the monitor thread blocks until the UI thread has finished
            // refreshing every gadget; a slow UI slows the polling loop as well.
            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(this.processThermalMonitorUpdated));
        }

        /// <summary>
        /// Handles the Attached event of the SensorORFanWindow control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void attachSensorORFan(object sender, System.Windows.RoutedEventArgs e)
        {
            var window = sender as Window;

            // Only gadget windows clear their stored entry when attached; the registry entry is
            // keyed by the window title, which holds the gadget ID.
            if (window == null || !(window is GadgetWindow))
            {
                return;
            }

            this.deleteGadgetEntryFromRegistry(window.Title);
        }

        /// <summary>
        /// Handles the SensorORFanDragMoved event of the gadget control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DragMoveRoutedEventArgs"/> instance containing the event data.</param>
        private void gadgetDragMoved(object sender, DragMoveRoutedEventArgs e)
        {
            var window = sender as Window;

            if (window == null)
            {
                return;
            }

            // Dragging one gadget moves the others only for the layouts whose enum name contains
            // "dock" (HorizontalDock, VerticalDock, CascadeDock); renaming those members changes
            // this behaviour.
            if (!this.defaultGadgetsLayout.ToString().ToLower().Contains("dock"))
            {
                return;
            }

            Vector sourcePointVector = new Vector(e.SourcePoint.X, e.SourcePoint.Y);
            Vector targetPointVector = new Vector(e.TargetPoint.X, e.TargetPoint.Y);
            // Negating source minus target gives target minus source, the drag offset; e.g. a drag
            // from (100, 100) to (130, 90) moves every other gadget by (+30, -10).
            Vector dragOffset = Vector.Subtract(sourcePointVector, targetPointVector);
            dragOffset.Negate();

            // The dragged window is skipped because it has already been moved by the drag itself.
            foreach (var wnd in this.OwnedWindows)
            {
                if ((wnd is GadgetWindow) && (wnd != window))
                {
                    Point newLocation = Vector.Add(dragOffset, new Point(((Window)wnd).Left, ((Window)wnd).Top));
                    ((Window)wnd).Left = newLocation.X;
                    ((Window)wnd).Top = newLocation.Y;
                }
            }
        }

        /// <summary>
        /// Deletes the gadget entry from registry.
        /// </summary>
        /// <param name="id">The id.</param>
        private void deleteGadgetEntryFromRegistry(string id)
        {
            new GadgetDataCleaner().Clean(id);
        }

        /// <summary>
        /// Removes the sensorORFan from monitoring.
        /// </summary>
        /// <param name="wnd">The WND.</param>
        private void removeSensorORFanFromMonitoring(Window wnd)
        {
            string id = wnd.Title;
            var gadgetData = wnd.Tag as GadgetData;

            if (gadgetData != null)
            {
                switch (gadgetData.Type)
                {
                    case ThermalType.Fan:
                        {
                            this.thermalMonitorHolder.RemoveFan((FanID)Enum.Parse(typeof(FanID), id));
                        }

                        break;
                    case ThermalType.Sensor:
                        {
                            this.thermalMonitorHolder.RemoveSensor((SensorID)Enum.Parse(typeof(SensorID), id));
                        }

                        break;
                    // Gadgets without a known type are closed by the caller but nothing is removed
                    // from monitoring.
                    case ThermalType.NotDefined:
                    default:
                        return;
                }   
            }  
        }

        /// <summary>
        /// Handles the contextMenu_IsVisibleChanged event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private void contextMenu_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.contextMenu.IsVisible)
            {
                this.refreshProfilesContextMenu();
            }
        }

        /// <summary>
        /// Processes the windows loaded.
        /// </summary>
        private void processWindowsLoaded()
        {
            this.launchRequiredApplication();

            // When started automatically with manual startup chosen in the settings, the window
            // closes right after launching the required applications, and no tray icon, monitor or
            // gadgets are set up.
            if (this.needToBeClosedBecauseIsManualStartup())
            {
                this.Close();
                return;
            }

            try
            {
                // The order matters: the profile manager must exist before the monitor, the
                // selection view and the gadgets use it, the layout must be read before gadgets
                // are placed, and the sentinel starts last so added gadgets find everything ready.
                this.showTrayIcon();
                this.initWindowsMsgLoop();
                this.initProfileManager();
                this.setCorrectLanguage();
                this.initEventManager();
                this.initMonitor();
                this.initThermalDataSelectionControl();
                this.initDefaultGadgetsLayout();
                this.showGadgets();
                this.initGadgetSentinel();                
            }
            finally
            {
                // The context menu is built even when startup throws part way through;
                // refreshProfilesContextMenu then depends on profileManager having been created.
                this.updateTrayIcon();           
            }
        }

        /// <summary>
        /// Inits the windows MSG loop.
        /// </summary>
        private void initWindowsMsgLoop()
        {
            // The handle exists by the time Loaded fires, so the hook can receive power and
            // end-session messages even though this window stays hidden.
            var hwndSource = System.Windows.Interop.HwndSource.FromHwnd(new System.Windows.Interop.WindowInteropHelper(this).Handle);

            if (hwndSource != null)
            {
                hwndSource.AddHook(new System.Windows.Interop.HwndSourceHook(this.messageProc));
            }
        }

        /// <summary>
        /// Inits the profile manager.
        /// </summary>
        private void initProfileManager()
        {
            this.profileManager = new ProfileManagerClass
			{
				ProfileRepository = ProfileRepositoryFactory.ProfileRepositoryforController,
				ProfileProcessor = ObjectFactory.NewProfileProcessor()
			};
            
            this.profileManager.Init();
        }

        /// <summary>
        /// Sets the correct language.
        /// </summary>
        private void setCorrectLanguage()
        {
            this.Title = Properties.Resources.ControllerName;
        }

        /// <summary>
        /// Needs the to be closed because is manual startup.
        /// </summary>
        /// <returns>Indicating if controller should be closed</returns>
        private bool needToBeClosedBecauseIsManualStartup()
        {
            var manualStartup = this.settingsReader.Read().ManualStartup;
            // Requires the "AutoStartup" application property to be set to a bool before this
            // window loads; a missing key or another type throws here.
            var autoStartup = (bool)Application.Current.Properties["AutoStartup"];

            // A manual (non-auto) start always continues; the ManualStartup setting only matters
            // for automatic starts.
            return autoStartup ? manualStartup : false;
        }

        /// <summary>
        /// Inits the thermal data selection control.
        /// </summary>
        private void initThermalDataSelectionControl()
        {
            this.thermalDataSelectionView = Views.Classes.ViewFactoryClass.NewThermalDataSelectionView(this.profileManager, this.settingsReader);
            this.thermalDataSelectionView.IsVisibleChanged += new DependencyPropertyChangedEventHandler(this.thermalDataSelectionView_IsVisibleChanged);
            this.taskbarIconOperations.ChangeTrayPopup(this.thermalDataSelectionView);
        }

        /// <summary>
        /// Handles the IsVisibleChanged event of the thermalDataSelectionView control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private void thermalDataSelectionView_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((e.Property.Name == "IsVisible") && ((bool)e.NewValue))
            {
                this.thermalDataSelectionView.Init();
            }
        }

        /// <summary>
        /// Inits the default gadgets layout.
        /// </summary>
        private void initDefaultGadgetsLayout()
        {
            this.defaultGadgetsLayout = SettingsRegistryHelper.GetRegistryGadgetsLayout();
        }

        /// <summary>
        /// Inits the event manager.
        /// </summary>
        private void initEventManager()
        {
            this.eventManager = new Classes.EventManager();
            this.eventManager.RefreshProfileHandler += new EventHandler(this.eventManager_RefreshProfile);
        }

        /// <summary>
        /// Closings the application.
        /// </summary>
        private void closingApplication()
        {
            try
            {
                // Shutdown order: stop gadget and event watchers first so no new work arrives,
                // release profiles, stop polling, then dispose the board communication; any
                // exception is shown in a message box and Application.Shutdown is then never
                // reached.
                this.taskbarIconOperations.ShowBalloon(Properties.Resources.ControllerName, Properties.Resources.Shutdown, TaskbarIcon.BalloonIcon.Info);
                // Positions are saved before the owned gadget windows go away with the
                // application.
                this.saveGadgetsLocation();

                if (this.gadgetSentinel != null)
                {
                    this.gadgetSentinel.Stop();
                }

                if (this.eventManager != null)
                {
                    this.eventManager.StopMonitoring();
                }

                if (this.profileManager != null)
                {
                    this.profileManager.Release();
                }

                if (this.thermalMonitorHolder != null)
                {
                    this.stopMonitor();
                }

                if (this.communicationService != null)
                {
                    this.communicationService.Dispose();
                }

                ThermalControlsTaskbarIcon.Release();
               
                Application.Current.Shutdown();
            }
            catch (Exception e)
            {
                MsgBox.Show(Properties.Resources.ControllerName.ToUpper(), e.ToString());
            }
        }

        /// <summary>
        /// Closes the vents (when the session is ending).
        /// </summary>
        private void closeVents()
        {
            this.communicationService.CloseVents();
        }

        /// <summary>
        /// Starts the monitor.
        /// </summary>
        private void startMonitor()
        {
            this.thermalMonitorHolder.MonitorUpdated += this.monitor_Updated;

            this.thermalMonitorHolder.InitMonitor(this.settingsReader.Read().PollingInterval);
        }

        /// <summary>
        /// Stops the monitor.
        /// </summary>
        private void stopMonitor()
        {
            this.thermalMonitorHolder.MonitorUpdated -= this.monitor_Updated;
            this.thermalMonitorHolder.StopMonitor();
        }

        /// <summary>
        /// Saves the gadgets location.
        /// </summary>
        private void saveGadgetsLocation()
        {
            // Shares the lock with refresh, add and remove so OwnedWindows is not changed while
            // positions are written.
            System.Threading.Monitor.Enter(this.criticalSection);
            try
            {
                var gadgetDataWriter = new GadgetDataWriter();

                foreach (var wnd in this.OwnedWindows)
                {
                    if (wnd is GadgetWindow)
                    {
                        string name = ((Window)wnd).Title;
                        double x = ((Window)wnd).Left;
                        double y = ((Window)wnd).Top;
                        gadgetDataWriter.Write(name, x, y);
                    }
                }
            }
            catch
            {
                // Throws if in the call, another thread is calling or changing the windows
            }
            System.Threading.Monitor.Exit(this.criticalSection);
        }

        /// <summary>
        /// Shows the tray icon.
        /// </summary>
        private void showTrayIcon()
        {
            ThermalControlsTaskbarIcon.Show();
        }

        /// <summary>
        /// Updates the tray icon.
        /// </summary>
        private void updateTrayIcon()
        {
            this.configureTaskbarIconContextMenu();
            ThermalControlsTaskbarIcon.UpdateIcon();
        }

        /// <summary>
        /// Configures the taskbar icon context menu.
        /// </summary>
        private void configureTaskbarIconContextMenu()
        {
            var alienfluxEditorMenuItem = new MenuItem
            {
                Header = Properties.Resources.AlienFluxName,
                FontWeight = FontWeights.Bold
            };

            alienfluxEditorMenuItem.Click += this.trayIcon_AlienFluxEditorItem;
            this.contextMenu.Items.Add(alienfluxEditorMenuItem);

            this.settingMenuItem = new MenuItem
            {
                Header = Properties.Resources.Settings
            };
            this.settingMenuItem.Click += this.trayIcon_SettingsItem;
            this.contextMenu.Items.Add(this.settingMenuItem);

            var arrangeGadgetsMenuItem = new MenuItem
            {
                Header = Properties.Resources.ArrangeGadgetsText
            };

            this.contextMenu.Items.Add(arrangeGadgetsMenuItem);

            arrangeGadgetsMenuItem.Items.Add(this.createArrangeGadgetsMenuItem(Properties.Resources.HorizontalLayoutText, GadgetsLayout.Horizontal));
            arrangeGadgetsMenuItem.Items.Add(this.createArrangeGadgetsMenuItem(Properties.Resources.HorizontalDockLayoutText, GadgetsLayout.HorizontalDock));
            arrangeGadgetsMenuItem.Items.Add(this.createArrangeGadgetsMenuItem(Properties.Resources.VerticalLayoutText, GadgetsLayout.Vertical));
            arrangeGadgetsMenuItem.Items.Add(this.createArrangeGadgetsMenuItem(Properties.Resources.VerticalDockLayoutText, GadgetsLayout.VerticalDock));
            arrangeGadgetsMenuItem.Items.Add(this.createArrangeGadgetsMenuItem(Properties.Resources.CascadeLayoutText, GadgetsLayout.Cascade));
            arrangeGadgetsMenuItem.Items.Add(this.createArrangeGadgetsMenuItem(Properties.Resources.CascadeDockLayoutText, GadgetsLayout.CascadeDock));

            var exitMenuItem = new MenuItem
            {
                Header = Properties.Resources.Exit,
            };

            exitMenuItem.Click += this.trayIcon_Exit;
            this.contextMenu.Items.Add(exitMenuItem);
            // The separator goes at index 0, and the profile items are later inserted from index 0
            // above it, keeping profiles at the top of the menu.
            this.contextMenu.Items.Insert(0, new Separator());

            this.refreshProfilesContextMenu();

            // The profile list is rebuilt each time the menu becomes visible so profile changes
            // made elsewhere and the ProfilesEnabledByEvent flag are reflected.
            this.contextMenu.IsVisibleChanged += new DependencyPropertyChangedEventHandler(this.contextMenu_IsVisibleChanged);
            this.taskbarIconOperations.ChangeContextMenu(this.contextMenu);

            ThermalControlsTaskbarIcon.TrayMouseDoubleClick += this.taskbarIcon_TrayMouseDoubleClick;
        }

        /// <summary>
        /// Cleans the profiles context menu.
        /// </summary>
        private void cleanProfilesContextMenu()
        {
            int index = 0;
            // The index only advances when nothing was removed, because Remove shifts the next
            // item into the current slot.
            while (index < this.contextMenu.Items.Count)
            {
                var menuItem = this.contextMenu.Items[index];

                if (menuItem is MenuItem && ((MenuItem)menuItem).Tag is Profile)
                {
                    this.contextMenu.Items.Remove(menuItem);
                }
                else
                {
                    index++;
                }
            }
        }

        /// <summary>
        /// Refreshes the profiles context menu.
        /// </summary>
        private void refreshProfilesContextMenu()
        {
            // Can be called from other threads, so it re-enters itself on the menu's dispatcher
            // when not already on it.
            if (this.contextMenu.Dispatcher.CheckAccess())
            {
                this.cleanProfilesContextMenu();

                int index = 0;
                this.profileManager.RefreshProfiles();

                foreach (var profile in this.profileManager.GetProfiles())
                {
                    var menuItem = new MenuItem
                    {
                        Header = string.Format(Properties.Resources.ProfileContextMenuTitle, profile.Name),
                        Tag = profile,
                        IsChecked = profile == this.profileManager.ActiveProfile
                    };

                    menuItem.Click += this.trayIcon_ChangeActiveProfile;
                    // ProfilesEnabledByEvent is volatile because it is written from outside the UI
                    // thread; it is only applied when the menu is rebuilt.
                    menuItem.IsEnabled = ProfilesEnabledByEvent;

                    this.contextMenu.Items.Insert(index++, menuItem);
                }
            }
            else
            {
                this.contextMenu.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new RefreshProfilesContextMenuDelegate(this.refreshProfilesContextMenu));
            }
        }

        /// <summary>
        /// Create a arrange gadgets menu item.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="gadgetsLayout">The gadgets layout.</param>
        /// <returns>Returning the arrange gadgets menu item</returns>
        private MenuItem createArrangeGadgetsMenuItem(string text, GadgetsLayout gadgetsLayout)
        {
            var menuItem = new MenuItem
            {
                Header = text,
                Tag = gadgetsLayout,
                IsChecked = this.defaultGadgetsLayout == gadgetsLayout
            };

            menuItem.Click += this.trayIcon_ArrangeGadgets;

            return menuItem;
        }

        /// <summary>
        /// Processes the menu item click.
        /// </summary>
        private void alienFluxMenuItemClick()
        {
            try
            {
                FluxControllerObjectFactory.NewThermalControlsProcess().Start();
            }
            catch
            {
                //// Exceptions can be thrown if the processe is already closed
                /// Or if the process is locked
            }                                
        }

        /// <summary>
        /// Shows the gadgets
        /// </summary>
        private void showGadgets()
        {
            var gadgets = this.getGadgets();
            foreach (var gadget in gadgets)
            {
                this.addGadget(gadget.Value);
            }
        }

        /// <summary>
        /// Arranges the gadgets layout on gadgets added or removed.
        /// </summary>
        private void arrangeGadgetsLayoutOnGadgetsAddedOrRemoved()
        {
            // As in trayIcon_ArrangeGadgets, no layout leaves each gadget where it was placed.
            if (this.defaultGadgetsLayout == GadgetsLayout.None)
            {
                return;
            }

            GadgetsReader gadgetsReader = new GadgetsReader();
            var gadgets = gadgetsReader.Read();

            if (gadgets.Count > 0)
            {
                Point topMostGadgetPosition = this.getLeftTopMostGadgetLocation();
                // With at least one stored gadget the arrangement keeps its anchor at the current
                // top-left gadget instead of jumping back to (10, 10).
                this.arrangeGadgetsLayout(topMostGadgetPosition.X, topMostGadgetPosition.Y);
            }
            else
            {
                this.arrangeGadgetsLayout(GADGETLOCATION_LEFT, GADGETLOCATION_TOP);
            }
        }

        /// <summary>
        /// Arranges the gadgets layout.
        /// </summary>
        /// <param name="startLeft">The start left.</param>
        /// <param name="startTop">The start top.</param>
        private void arrangeGadgetsLayout(double startLeft = GADGETLOCATION_LEFT, double startTop = GADGETLOCATION_TOP)
        {
            try
            {
                int index = 0;
                foreach (var wnd in this.OwnedWindows)
                {
                    GadgetWindow gadget = wnd as GadgetWindow;

                    if (gadget != null)
                    {
                        var xpos = 0.0;
                        var ypos = 0.0;
                        var border = 10;

                        switch (this.defaultGadgetsLayout)
                        {
                            case GadgetsLayout.Horizontal:
                            case GadgetsLayout.HorizontalDock:
                                {
                                    // Horizontal: each gadget sits one width plus a 10 pixel gap
                                    // to the right, e.g. width 120 puts index 2 at startLeft +
                                    // 260.
                                    xpos = (gadget.Width + border) * index;
                                }

                                break;
                            case GadgetsLayout.Vertical:
                            case GadgetsLayout.VerticalDock:
                                {
                                    ypos = (gadget.Height + border) * index;
                                }

                                break;
                            case GadgetsLayout.Cascade:
                            case GadgetsLayout.CascadeDock:
                                {
                                    // Cascade: steps half a width right and one height plus 10
                                    // down per gadget, e.g. 120 by 80 puts index 2 at (+120,
                                    // +180).
                                    xpos = (gadget.Width / 2) * index;
                                    ypos = (gadget.Height + border) * index;
                                }

                                break;
                        }

                        gadget.Left = xpos + startLeft;
                        gadget.Top = ypos + startTop;
                        index++;
                    }
                }
            }
            catch
            {
                // Can throw when in the call another thread is changing any window
            }
        }

        /// <summary>
        /// Gets the gadgets.
        /// </summary>
        /// <returns>Gadgets</returns>
        private Dictionary<string, GadgetData> getGadgets()
        {
            return new GadgetsReader().Read();
        }

        /// <summary>
        /// Processes the settings click.
        /// </summary>
        private void processSettingsClick()
        {
            // Disabled while the modal dialog is open so a second settings window cannot be
            // started from the tray.
            this.settingMenuItem.IsEnabled = false;
            var oldData = this.settingsReader.Read();
            // oldData is kept so that a changed temperature unit can be detected after the dialog
            // is closed.
            var settingsWindow = new SettingsWindow(settingsReader.Read())
            {
                Owner = this,
                ShowInTaskbar = false
            };

            bool? dialogResult = settingsWindow.ShowDialog();
            this.settingMenuItem.IsEnabled = true;

            // A cancelled or closed dialog leaves settings unchanged; only a true result is
            // written.
            if (!dialogResult.HasValue || (dialogResult.HasValue && !dialogResult.Value))
            {
                return;
            }

            new SettingsRegistryDataWriter().Write(settingsWindow.Data);

            if (oldData.TemperatureInCelsius != settingsWindow.Data.TemperatureInCelsius)
            {
                // Redraws the gadgets at once so temperatures switch units without waiting for the
                // next poll.
                this.processThermalMonitorUpdated();
            }

            // The new polling interval is applied to the running monitor without restarting it.
            this.thermalMonitorHolder.PollingInterval = settingsWindow.Data.PollingInterval;
        }

        /// <summary>
        /// Inits the monitor.
        /// </summary>
        private void initMonitor()
        {
            this.startMonitor();
            // Read once at startup; a fan gets the control view (with percentage and speed mode)
            // only if it is in this list when its gadget is created.
            this.writableFans = this.profileManager.GetFansWritable();
        }

        /// <summary>
        /// Inits the gadget sentinel.
        /// </summary>
        private void initGadgetSentinel()
        {
            this.gadgetSentinel.GadgetAdded += new GadgetEntryEventHandler(this.gadgetSentinel_GadgetAdded);
            this.gadgetSentinel.GadgetRemoved += new GadgetEntryEventHandler(this.gadgetSentinel_GadgetRemoved);
            this.gadgetSentinel.Start();
        }

        /// <summary>
        /// Reads the value.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="id">The id.</param>
        /// <returns>Thermal Element</returns>
        private ThermalElement readValue(ThermalType type, string id)
        {
            ThermalElement element = null;

            switch (type)
            {
                case ThermalType.Fan:
                    FanID fanid = (FanID)Enum.Parse(typeof(FanID), id);
                    element = this.thermalMonitorHolder.GetFanRPM(fanid);
                    break;
                // Every type other than Fan, including NotDefined, is treated as a sensor, so the
                // id must parse as a SensorID or Enum.Parse throws.
                default:
                    SensorID sensorid = (SensorID)Enum.Parse(typeof(SensorID), id);
                    element = this.thermalMonitorHolder.GetSensorTemperature(sensorid);
                    break;
            }

            return element;
        }

        /// <summary>
        /// Processes the fan or sensor value.
        /// </summary>
        private void processThermalMonitorUpdated()
        {
            // Waits at most one second for the lock; if a gadget is being added, removed or saved
            // the whole refresh is skipped and the gadgets keep their previous values until the
            // next poll.
            if (!System.Threading.Monitor.TryEnter(this.criticalSection, 1000))
            {
                return;
            }

            try
            {
                foreach (var wnd in this.OwnedWindows)
                {
                    GadgetWindow gadget = wnd as GadgetWindow;

                    if (gadget != null)
                    {
                        string name = gadget.Title;
                        var gadgetData = gadget.Tag as GadgetData;

                        if (gadgetData != null)
                        {
                            var type = gadgetData.Type;
                            var element = this.readValue(type, name);

                            this.editThermalInformationClass(gadget.DataContext, element, type, name);
                        }
                    }
                }
            }
            catch
            {
                // Some element of OwnedWindows can be closed and cause exceptions
            }

            try
            {
                if (this.thermalDataSelectionView != null)
                {
                    this.thermalDataSelectionView.Refresh();
                }
            }
            catch
            {
                // A component of ThermalDatSelectionControl can be closed and cause exceptions
            }

            // The lock is released outside a finally block; both try blocks above swallow every
            // exception so the Exit is always reached, and adding code that can throw between
            // TryEnter and here would leave the lock held.
            System.Threading.Monitor.Exit(this.criticalSection);
        }

        /// <summary>
        /// Edits the class.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="element">The element.</param>
        /// <param name="type">The type.</param>
        /// <param name="id">The id.</param>
        private void editThermalInformationClass(object data, ThermalElement element, ThermalType type, string id)
        {
            if (data is ThermalStatusInformation)
            {
                var info = data as ThermalStatusInformation;
                info.ThermalValue.Value = element.GetValue().ToString();
                info.ThermalValue.MeasurementUnit = (type == ThermalType.Fan) ? Domain.MeasurementUnit.Rpm : this.getMeasurementUnit();
            }
            else if (data is ThermalControlInformation)
            {
                var info = data as ThermalControlInformation;
                info.ThermalValue.Value = element.GetValue().ToString();
                // The control view is only created for writable fans, so its element is expected
                // to be a fan element; any other element throws here and the refresh loop stops
                // for the remaining gadgets.
                info.Percentage = ((GarriVel.MasterIOBoard.Communication.Core.FanElement)element).GetPercentage();
                info.FanSpeedMode = this.profileManager.GetFan(id).FanSpeedSettings.FanSpeedMode;
            }
        }

        /// <summary>
        /// Gets the class containing the thermal information.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="id">The id.</param>
        /// <param name="element">The element.</param>
        /// <returns>Returning the class containing the thermal information</returns>
        private object getThermalInformationClass(ThermalType type, string id, ThermalElement element)
        {
            if ((type == ThermalType.Sensor) ||
                (!this.writableFans.Contains((FanID)Enum.Parse(typeof(FanID), id, true))))
            {
                return ThermalStatusInformationFactory.Instance.NewThermalStatusInformationClass(
                    id,
                    type,
                    element.GetValue(),
                    (type == ThermalType.Fan) ? Domain.MeasurementUnit.Rpm : this.getMeasurementUnit());
            }
            else
            {
                var fanSpeedMode = this.profileManager.GetFan(id).FanSpeedSettings.FanSpeedMode;
                int fanSpeedPercentage = ((GarriVel.MasterIOBoard.Communication.Core.FanElement)element).GetPercentage();
                return ThermalControlInformationFactory.Instance.NewThermalControlInformationClass(
                    id,
                    element.GetValue(),
                    Domain.MeasurementUnit.Rpm,
                    fanSpeedPercentage,
                    fanSpeedMode);
            }
        }

        /// <summary>
        /// Gets the measurement unit.
        /// </summary>
        /// <returns>Returning the measurement unit</returns>
        private Domain.MeasurementUnit getMeasurementUnit()
        {
            return this.settingsReader.Read().TemperatureInCelsius ? Domain.MeasurementUnit.Celsius : Domain.MeasurementUnit.Fahrenheit;
        }

        /// <summary>
        /// Adds the gadget.
        /// </summary>
        /// <param name="gadget">The gadget data.</param>
        private void addGadget(GadgetData gadget)
        {
            ThermalElement value;

            switch (gadget.Type)
            {
                case ThermalType.Fan:
                    value = this.thermalMonitorHolder.GetFanRPM((FanID)Enum.Parse(typeof(FanID), gadget.ID));
                    break;
                default:
                    value = this.thermalMonitorHolder.GetSensorTemperature((SensorID)Enum.Parse(typeof(SensorID), gadget.ID));
                    break;
            }

            var dataContext = this.getThermalInformationClass(gadget.Type, gadget.ID, value);

            // The value is read and the view model built outside the lock; only creating the
            // window and re-arranging happen under it.
            System.Threading.Monitor.Enter(this.criticalSection);
            try
            {
                var gadgetWindow = new GadgetWindow
                {
                    Owner = this,
                    ShowInTaskbar = false,
                    Title = gadget.ID,
                    Tag = gadget,
                    DataContext = dataContext
                };

                gadgetWindow.Attached += new System.Windows.RoutedEventHandler(this.attachSensorORFan);
                gadgetWindow.DragMoved += new GadgetWindow.DragMoveRoutedEventHandler(this.gadgetDragMoved);
                // Show runs before the layout is recalculated so the new window is already in
                // OwnedWindows and gets its slot.
                gadgetWindow.Show();

                this.arrangeGadgetsLayoutOnGadgetsAddedOrRemoved();
            }
            catch
            {
                // Adding windows can throw exceptions if at the same time some window is being removed
            }

            System.Threading.Monitor.Exit(this.criticalSection);
        }

        /// <summary>
        /// Processes the gadget removed.
        /// </summary>
        /// <param name="gadget">The gadget data.</param>
        private void processGadgetRemoved(GadgetData gadget)
        {
            System.Threading.Monitor.Enter(this.criticalSection);

            try
            {
                foreach (var wnd in this.OwnedWindows)
                {
                    var window = wnd as Window;
                    // Matches by Title, which holds the gadget ID; every window with that ID is
                    // removed from monitoring and closed.
                    if (window != null && window is GadgetWindow && gadget.ID == window.Title)
                    {
                        this.removeSensorORFanFromMonitoring(window);
                        window.Close();
                    }
                }

                this.arrangeGadgetsLayoutOnGadgetsAddedOrRemoved();
            }
            catch
            {
                // Removing windows can throw exceptions if at the same time some window is being removed
            }

            System.Threading.Monitor.Exit(this.criticalSection);
        }

        /// <summary>
        /// Gets the left top most gadget location.
        /// </summary>
        /// <returns>Returning the left top most gadget location</returns>
        private Point getLeftTopMostGadgetLocation()
        {
            Point location = new Point(GADGETLOCATION_LEFT, GADGETLOCATION_TOP);
            var gadgetLocations = new List<Vector>();

            try
            {
                foreach (var ownedWindow in this.OwnedWindows)
                {
                    var wnd = ownedWindow as Window;

                    if ((wnd != null) && (wnd is GadgetWindow))
                    {
                        gadgetLocations.Add(new Vector(wnd.Left, wnd.Top));
                    }
                }
            }
            catch
            {
                // Some window can be closed and since that throw the exception
            }

            if (gadgetLocations.Count > 0)
            {
                // Ordering by LengthSquared picks the location closest to the screen origin, e.g.
                // (30, 40) has 2500 and wins over (50, 10) with 2600.
                var firstLocation = gadgetLocations.OrderBy(v => v.LengthSquared).FirstOrDefault();
                location.X = firstLocation.X;
                location.Y = firstLocation.Y;
            }

            return location;
        }

        private IntPtr messageProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            switch (msg)
            {
                case WM_QUERYENDSESSION:
                    // For WM_QUERYENDSESSION a zero lParam marks a shutdown or restart, while
                    // logoff sets a flag in lParam, so the vents are closed only when the machine
                    // itself is going down.
                    if (lParam == IntPtr.Zero)
                    {
                        this.closeVents();
                    }

                    break;

                case WM_POWERBROADCAST:
                    switch (wParam.ToInt32())
                    {
                        case PBT_APMSUSPEND:
                            this.suspendMonitor();
                            break;
                        case PBT_APMRESUMEAUTOMATIC:
                            // Blocks the UI thread for 25 seconds inside the window procedure
                            // before reapplying the thermal profile and restarting monitoring;
                            // every other message and dispatcher callback waits behind it, so
                            // moving this elsewhere changes when gadgets start updating again
                            // after resume.
                            System.Threading.Thread.Sleep(25 * 1000);
                            if (this.profileManager.NeedToRefreshThermal)
                            {
                                this.profileManager.ThermalExecute();
                            }

                            this.resumeMonitor();
                            break;
                        default:
                            break;
                    }

                    break;
            }

            // Returning zero without setting handled lets WPF and the default window procedure
            // still process these messages, so the end-session query is never refused here.
            return IntPtr.Zero;
        }

        /// <summary>
        /// Resumes the monitor.
        /// </summary>
        private void resumeMonitor()
        {
            // startMonitor adds monitor_Updated again, which is balanced only because
            // suspendMonitor removed it; resuming without a prior suspend would attach the handler
            // twice and refresh gadgets twice per poll.
            this.startMonitor();
            this.thermalMonitorHolder.ResumeMonitoring();
        }

        /// <summary>
        /// Suspends the monitor.
        /// </summary>
        private void suspendMonitor()
        {
            // Suspension is signalled to the holder before the MonitorUpdated handler is detached;
            // resumeMonitor does the mirror order (attach and InitMonitor first, then
            // ResumeMonitoring).
            this.thermalMonitorHolder.SuspendMonitoring();
            this.stopMonitor();
        }

        /// <summary>
        /// Launches the required application.
        /// </summary>
        private void launchRequiredApplication()
        {
            new RequiredApplicationsLauncherApp(this.getRequiredApplications()).LaunchApplications();
        }

        /// <summary>
        /// Gets the required applications.
        /// </summary>
        /// <returns>Returning the required application list</returns>
        private List<RequiredAppArgs> getRequiredApplications()
        {
            var requiredApps = new List<RequiredAppArgs>();
            // The helper executables are expected next to the controller executable; the numbers
            // passed with them (2000 and 0) are given to the launcher as they stand.
            string controllerDirectory = System.IO.Path.GetDirectoryName(GeneralSettings.ControllerFullName) + "\\";

            requiredApps.Add(new RequiredAppArgsClass(controllerDirectory + "AWCCServiceController.exe", string.Empty, 2000));
            requiredApps.Add(new RequiredAppArgsClass(controllerDirectory + "DoorController.exe", string.Empty, 0));

            return requiredApps;
        }
    }
}
