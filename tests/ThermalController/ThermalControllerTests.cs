using System;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using GarriVel.CommandCenter.Tools;
using GarriVel.CommandCenter.Tools.Classes;
using GarriVel.MasterIOBoard.Communication;
using GarriVel.ThermalControls.Controller;
using GarriVel.ThermalControls.Controller.Classes;
using GarriVel.ThermalControls.Controller.Presenters;
using GarriVel.ThermalControls.Domain;
using GarriVel.ThermalControls.Domain.Profiles;
using GarriVel.ThermalControls.Domain.Profiles.Classes.Enums;
using GarriVel.ThermalControls.Domain.Profiles.Classes.Factories;
using GarriVel.ThermalControls.Tools.Classes;
using GarriVel.ThermalControls.Tools.Enums;
using Microsoft.Win32;
using ThermalBoard;
using Xunit;
using ObjectFactory = GarriVel.ThermalControls.Controller.ObjectFactory;

namespace GalraLix.Tests.ThermalController
{
    /// <summary>
    /// The controller's jobs beneath its WPF views (Main, the tray menu, the dialogs), called as Main joins
    /// them. Each test has its own profiles folder, board state and controller registry key.
    /// </summary>
    public class ThermalControllerTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "thermalctl-tests-" + Guid.NewGuid());

        public ThermalControllerTests()
        {
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("GARRIVEL_THERMAL_PROFILES", dir);
            Environment.SetEnvironmentVariable("GARRIVEL_THERMAL_BOARD", Path.Combine(dir, "board.txt"));
            Registry.CurrentUser.DeleteSubKeyTree(ThermalRegistry.RootKey, false);
        }

        public void Dispose()
        {
            // the process's one monitor forgets what these tests had it read
            ThermalMonitorHolder holder = ObjectFactory.NewThermalMonitorHolder();
            foreach (FanID fan in Enum.GetValues(typeof(FanID)))
            {
                holder.RemoveFan(fan);
            }

            foreach (SensorID sensor in Enum.GetValues(typeof(SensorID)))
            {
                holder.RemoveSensor(sensor);
            }

            Registry.CurrentUser.DeleteSubKeyTree(ThermalRegistry.RootKey, false);
            Environment.SetEnvironmentVariable("GARRIVEL_THERMAL_PROFILES", null);
            Environment.SetEnvironmentVariable("GARRIVEL_THERMAL_BOARD", null);
            Directory.Delete(dir, true);
        }

        [Fact]
        public void SwitchingProfileFromTheTrayMenuRunsTheBoardOnIt()
        {
            ProfileManagerClass manager = newProfileManager();
            Profile quiet = manager.ProfileRepository.NewProfile("Quiet");
            quiet.VentsOpen = true;
            quiet.GetFan("CPU_FAN").FanSpeedSettings.FanSpeedMode = FanSpeedMode.Manual;
            quiet.GetFan("CPU_FAN").FanSpeedSettings.Percentage = 30;
            manager.ProfileRepository.SaveProfile();
            var listener = new NamedEvent(ThermalNamedEvents.ACTIVE_PROFILE_CHANGED, false, true);
            try
            {
                // The tray menu lists the profiles anew and tags each item with one.
                manager.RefreshProfiles();
                Profile item = manager.GetProfiles().Single(p => p.Name == "Quiet");
                Assert.NotSame(item, manager.ActiveProfile);

                // Main.makeProfileAsActive
                new ThermalNamedEvents().ActiveProfileChanged();
                manager.MakeProfileAsActive(item);
                manager.Refresh();

                Assert.Equal(0u, NamedEvent.WaitForMultipleObjects(new[] { listener.EventHnd }, 0, false));
                Assert.Equal("Quiet", manager.ActiveProfile.Name);
                Assert.True(CoolingBoard.ReadManual((int)FanID.CPU_FAN));
                Assert.Equal(30, CoolingBoard.ReadDuty((int)FanID.CPU_FAN));
                Assert.True(CoolingBoard.ReadVents());

                // the next start reads it from disk
                manager.Init();
                Assert.Equal("Quiet", manager.ActiveProfile.Name);
            }
            finally
            {
                listener.CloseHandle();
                manager.Release();
            }
        }

        [Fact]
        public void SettingsSaveStoresTheValuesAndHandsTheIntervalToTheMonitor()
        {
            var reader = new SettingsRegistryDataReader();
            SettingsData unset = reader.Read();
            Assert.False(unset.ManualStartup);
            Assert.Equal(1000, unset.PollingInterval);
            Assert.True(unset.TemperatureInCelsius);

            // Main.processSettingsClick after the dialog closed with Ok
            var edited = new SettingsData { ManualStartup = true, PollingInterval = 2500, TemperatureInCelsius = false };
            new SettingsRegistryDataWriter().Write(edited);
            ThermalMonitorHolder mainHolder = ObjectFactory.NewThermalMonitorHolder();
            mainHolder.PollingInterval = edited.PollingInterval;

            SettingsData stored = reader.Read();
            Assert.True(stored.ManualStartup);
            Assert.Equal(2500, stored.PollingInterval);
            Assert.False(stored.TemperatureInCelsius);
            Assert.Equal(2500, ObjectFactory.NewThermalMonitorHolder().PollingInterval);
            mainHolder.PollingInterval = 1000;
        }

        [Fact]
        public void GadgetLayoutChoiceIsStored()
        {
            Assert.Equal(GadgetsLayout.None, SettingsRegistryHelper.GetRegistryGadgetsLayout());
            SettingsRegistryHelper.SetRegistryGadgetsLayout(GadgetsLayout.VerticalDock);
            Assert.Equal(GadgetsLayout.VerticalDock, SettingsRegistryHelper.GetRegistryGadgetsLayout());
        }

        [Fact]
        public void SentinelReportsGadgetsAddedAndDockedBackButNotMoved()
        {
            var writer = new GadgetDataWriter();
            writer.Write("CPU", 10, 10);
            var added = new BlockingCollection<GadgetData>();
            var removed = new BlockingCollection<GadgetData>();
            var sentinel = new GadgetSentinelClass();
            sentinel.GadgetAdded += added.Add;
            sentinel.GadgetRemoved += removed.Add;
            sentinel.Start();
            try
            {
                writer.Write("CPU_PUMP", 200.5, 40);
                GadgetData pump;
                Assert.True(added.TryTake(out pump, 10000));
                Assert.Equal(ThermalType.Fan, pump.Type);
                Assert.True(pump.IsPump);
                Assert.Equal(200.5f, pump.Location.X);

                writer.Write("CPU", 60, 60);
                new GadgetDataCleaner().Clean("CPU");
                GadgetData cpu;
                Assert.True(removed.TryTake(out cpu, 10000));
                Assert.Equal(ThermalType.Sensor, cpu.Type);
                Assert.Equal("CPU", cpu.ID);
                Thread.Sleep(700);
                Assert.Equal(0, added.Count + removed.Count);
                Assert.Equal(new[] { "CPU_PUMP" }, new GadgetsReader().Read().Keys.ToArray());
            }
            finally
            {
                sentinel.Stop();
            }
        }

        [Fact]
        public void QuickViewSelectionIsStoredAndTheTooltipListsIt()
        {
            ProfileManagerClass manager = newProfileManager();
            var selection = new SelectionView();
            var selectionPresenter = new ThermalDataSelectionPresenter { View = selection, ProfileManager = manager, SettingsReader = new SettingsRegistryDataReader() };
            var toolTip = new ToolTipView();
            var toolTipPresenter = new ThermalDataToolTipPresenter { View = toolTip, ProfileManager = manager };
            ThermalMonitorHolder holder = ObjectFactory.NewThermalMonitorHolder();
            try
            {
                toolTipPresenter.Init();
                toolTipPresenter.Refresh();
                Assert.True(toolTip.IsDefaultToolTipVisible);

                selectionPresenter.Init();
                Assert.Contains(selection.Sensors, row => row.ID == "CPU" && !row.IsSelected);
                selectionPresenter.CreateSensorFanRegistryEntry("CPU");
                selectionPresenter.CreateSensorFanRegistryEntry("CPU_PUMP");
                selectionPresenter.CreateSensorFanRegistryEntry("GPU_FAN");
                selectionPresenter.CleanSensorFanRegistryEntry("GPU_FAN");
                new SettingsRegistryDataWriter().Write(new SettingsData { TemperatureInCelsius = false });

                toolTipPresenter.Refresh();
                double cpu = holder.GetSensorTemperature(SensorID.CPU).GetValue();
                Assert.False(toolTip.IsDefaultToolTipVisible);
                Assert.True(toolTip.IsSensorsVisible);
                Assert.Equal(string.Format("{0:0.#} °F", cpu * 9 / 5 + 32), toolTip.Sensors.Single(r => r.Text == "CPU").Value);
                ThermalDataToolTip pump = toolTip.Fans.Single();
                Assert.Equal("CPU pump", pump.Text);
                Assert.Equal("Running", pump.Value);
                Assert.False(pump.IsHighlighted);
            }
            finally
            {
                manager.Release();
            }
        }

        [Fact]
        public void ProfileSignalsReachTheControllerOncePerSignal()
        {
            // As Classes.EventManager listens (its loop sets Main's flags, a WPF type, so the wait is
            // called here directly).
            string[] names = { "REFRESH_PROFILE_CONTROLLER", "ENABLE_PROFILESINCONTROLLER", "DISABLE_PROFILESINCONTROLLER" };
            NamedEvent[] events = names.Select(n => new NamedEvent(n, false, true)).ToArray();
            IntPtr[] handles = events.Select(e => e.EventHnd).ToArray();
            try
            {
                Assert.Equal(NamedEvent.WAIT_TIMEOUT, NamedEvent.WaitForMultipleObjects(handles, 10, false));
                for (uint i = 0; i < names.Length; i++)
                {
                    // another program signals by name
                    using (var sender = EventWaitHandle.OpenExisting(names[i]))
                    {
                        sender.Set();
                    }

                    Assert.Equal(i, NamedEvent.WaitForMultipleObjects(handles, 10, false));
                    Assert.Equal(NamedEvent.WAIT_TIMEOUT, NamedEvent.WaitForMultipleObjects(handles, 10, false));
                }

                events[0].CloseHandle();
                Assert.Equal(NamedEvent.WAIT_FAILED, NamedEvent.WaitForMultipleObjects(handles, 10, false));
            }
            finally
            {
                foreach (NamedEvent e in events)
                {
                    e.CloseHandle();
                }
            }
        }

        [Fact]
        public void CompanionProgramsStartUnlessRunningAndMissingOnesAreSkipped()
        {
            string companion = Path.Combine(dir, "thermcompanion");
            File.Copy("/bin/sleep", companion);
            Process.Start("chmod", "+x " + companion).WaitForExit();
            var apps = new List<RequiredAppArgs>
            {
                new RequiredAppArgsClass(companion, "10", 0),
                new RequiredAppArgsClass(Path.Combine(dir, "DoorController.exe"), string.Empty, 0)
            };
            try
            {
                new RequiredApplicationsLauncherApp(apps).LaunchApplications();
                Assert.True(SpinWait.SpinUntil(() => Process.GetProcessesByName("thermcompanion").Length == 1, 5000));
                new RequiredApplicationsLauncherApp(apps).LaunchApplications();
                Thread.Sleep(500);
                Assert.Single(Process.GetProcessesByName("thermcompanion"));
            }
            finally
            {
                foreach (Process started in Process.GetProcessesByName("thermcompanion"))
                {
                    started.Kill();
                    started.WaitForExit();
                }
            }
        }

        [Fact]
        public void FirstRunCopiesTheDefaultSettingsFromTheProgramFolder()
        {
            // the defaults are installed beside the program, which the auto-start runs from another folder
            string[] defaults = { "PluginSettings.xml", "GadgetSettings.xml" };
            foreach (string name in defaults)
                File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name), "<Settings />");
            string workingDir = Environment.CurrentDirectory, config = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", dir);
            Environment.CurrentDirectory = dir;
            try
            {
                foreach (string name in defaults)
                    Assert.True(File.Exists(Path.Combine(AppData.AppDataFolderPath, name)));
            }
            finally
            {
                Environment.CurrentDirectory = workingDir;
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", config);
                foreach (string name in defaults)
                    File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name));
            }
        }

        // As Main.initProfileManager joins it.
        private static ProfileManagerClass newProfileManager()
        {
            var manager = new ProfileManagerClass
            {
                ProfileRepository = ProfileRepositoryFactory.ProfileRepositoryforController,
                ProfileProcessor = ObjectFactory.NewProfileProcessor()
            };
            manager.Init();
            return manager;
        }

        private class SelectionView : ThermalDataSelectionView
        {
            public ObservableCollection<ThermalDataExtended> Sensors { get; set; }
            public ObservableCollection<ThermalDataExtended> Fans { get; set; }
            public bool IsVisible { get { return true; } }
            public void Refresh() { }
        }

        private class ToolTipView : ThermalDataToolTipView
        {
            public event PropertyChangedEventHandler PropertyChanged;
            public ObservableCollection<ThermalDataToolTip> Sensors { get; set; }
            public ObservableCollection<ThermalDataToolTip> Fans { get; set; }
            public bool IsSensorsVisible { get; set; }
            public bool IsFansVisible { get; set; }
            public bool IsDefaultToolTipVisible { get; set; }
            public void Refresh(bool showDefaultToolTipTitle) { }
        }
    }
}
