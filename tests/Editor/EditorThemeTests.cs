using System;
using System.IO;
using System.Linq;
using GalraLix.Tests.Themes;
using GarriVel.GalraLix.Tools;
using GarriVel.GalraLix.Tools.Classes;
using Xunit;

namespace GalraLix.Tests.Editor
{
    /// <summary>
    /// The editor's theme jobs beneath its views, on a Cyberel X51. EditorManagementClass cannot be
    /// loaded without WPF (its interface takes System.Windows.Media.Color), so each test makes the
    /// calls it makes on the editor's theme manager, in its order.
    /// </summary>
    public class EditorThemeTests
    {
        private const uint RED = 0xFFFF0000;

        /// <summary>Runs a job on the editor's theme manager, the X51 device being edited, in a themes sandbox.</summary>
        private static void withManager(Action<ThemesSandbox, EditorThemeManagerClass> job)
        {
            using (var sandbox = new ThemesSandbox())
            using (var devices = ObjectFactory.NewGalraLixDeviceRepository())
            {
                var manager = new EditorThemeManagerClass(devices);
                manager.SetCurrentDevice("Andromeda");
                job(sandbox, manager);
            }
        }

        private static string predefined(string name)
        {
            return Path.Combine(TestEnvironment.RootDir, "CyberelGalraLixTools", "PredefinedThemes", name + ThemeManager.PREDEFINED_THEMES_EXTENSION);
        }

        /// <summary>The presenter's zone colour edit: the picker sets the first action, the zone list reports the change.</summary>
        private static void editZoneColor(EditorThemeManagerClass manager, string zoneName, uint color)
        {
            Zones zones = manager.CurrentVisualization.Zones;
            zones[zoneName].FirstAction.Color1Argb = color;
            zones.SetDataModified(false);
        }

        [Fact]
        public void OpenUserTheme()
        {
            withManager((sandbox, manager) =>
            {
                Assert.Equal(LoadingThemeResult.Valid, manager.LoadTheme(sandbox.UserTheme("Mine")));
                Assert.Equal("Mine", manager.ThemeName);
                Assert.Equal("Andromeda", manager.CurrentVisualization.Model);
                Assert.Equal(3, manager.CurrentVisualization.Zones.Count);
                Assert.False(manager.IsModified);
            });
        }

        [Fact]
        public void OpenPredefinedThemeSavesOnlyACopy()
        {
            withManager((sandbox, manager) =>
            {
                string shipped = predefined("Cyberel Blue");
                string before = File.ReadAllText(shipped);

                Assert.Equal(LoadingThemeResult.Valid, manager.LoadTheme(shipped));
                editZoneColor(manager, "Head", RED);
                string copy = Path.Combine(sandbox.UserDir, "Copy of Cyberel Blue.ath");
                Assert.True(manager.SaveTheme(copy, "Copy of Cyberel Blue"));

                Assert.Equal(before, File.ReadAllText(shipped));
                Assert.Equal(Path.GetFullPath(copy), manager.Theme);
                Assert.Equal(RED, ThemeFile.Load(copy).Visualizations[0].Zones["Head"].FirstAction.Color1Argb);
            });
        }

        [Fact]
        public void OpenMissingOrForeignThemes()
        {
            withManager((sandbox, manager) =>
            {
                Assert.Equal(LoadingThemeResult.OtherError, manager.LoadTheme(Path.Combine(sandbox.UserDir, "none.ath")));
                Assert.True(manager.Empty);
                Assert.Equal(LoadingThemeResult.WrongModelError, manager.LoadTheme(sandbox.UserTheme("Other", "SomeOtherModel")));
                Assert.False(manager.Empty);
            });
        }

        [Fact]
        public void NewThemeHasAColourInEveryZone()
        {
            withManager((sandbox, manager) =>
            {
                int tempo = new ModelSettings("Andromeda").DefaultTempo;

                Assert.True(manager.CreateNewTheme(WorkingMode.Basic, tempo));

                Assert.True(manager.IsNewTheme);
                Assert.Equal(tempo, manager.ThemeTempo);
                Assert.Equal(VisualizationType.Type1, manager.CurrentVisualization.Type);
                Assert.All(manager.CurrentVisualization.Zones, zone => Assert.Equal(EditorThemeManagerClass.DEFAULT_ZONE_COLOR, zone.FirstAction.Color1Argb));
                Assert.False(manager.IsModified);
            });
        }

        [Fact]
        public void SaveAndSaveAsWriteTheEdits()
        {
            withManager((sandbox, manager) =>
            {
                string file = sandbox.UserTheme("Mine");
                manager.LoadTheme(file);

                editZoneColor(manager, "Front", RED);
                Assert.True(manager.IsModified);
                Assert.True(manager.SaveTheme(manager.Theme, manager.ThemeName));
                Assert.False(manager.IsModified);
                Assert.Equal(RED, ThemeFile.Load(file).Visualizations[0].Zones["Front"].FirstAction.Color1Argb);

                string other = Path.Combine(sandbox.UserDir, "Other.ath");
                Assert.True(manager.SaveTheme(other, "Other"));
                Assert.Equal("Other", manager.ThemeName);
                Assert.Equal(RED, ThemeFile.Load(other).Visualizations[0].Zones["Front"].FirstAction.Color1Argb);
            });
        }

        [Fact]
        public void ApplyMakesTheThemeActiveAndNotifiesTheController()
        {
            withManager((sandbox, manager) =>
            {
                string file = sandbox.UserTheme("Mine");
                manager.LoadTheme(file);
                var configurationUpdated = new NamedEvent(LightSystemNamedEvents.CONFIGURATION_UPDATED, true, false);
                configurationUpdated.Reset();

                Assert.Equal(LoadingThemeResult.Valid, manager.IsValidTheme(manager.Theme));
                Assert.True(manager.SetThemeAsActive(manager.Theme));
                LightSystemNamedEvents.SendActiveThemeNotification();

                Assert.True(manager.IsActiveTheme(file));
                Assert.Equal(Path.GetFullPath(file), manager.ActiveThemeFullName);
                Assert.True(configurationUpdated.Wait(1000));
            });
        }

        [Fact]
        public void CancelChangesReloadsTheFile()
        {
            withManager((sandbox, manager) =>
            {
                manager.LoadTheme(sandbox.UserTheme("Mine"));
                uint original = manager.CurrentVisualization.Zones["Head"].FirstAction.Color1Argb;
                editZoneColor(manager, "Head", RED);

                string current = manager.Theme;
                manager.Clear();
                manager.LoadTheme(current);

                Assert.Equal(original, manager.CurrentVisualization.Zones["Head"].FirstAction.Color1Argb);
                Assert.False(manager.IsModified);
            });
        }

        [Fact]
        public void CloseWithUnsavedChangesDropsThem()
        {
            withManager((sandbox, manager) =>
            {
                string file = sandbox.UserTheme("Mine");
                manager.LoadTheme(file);
                editZoneColor(manager, "Sides", RED);
                Assert.True(!manager.Empty && manager.IsModified);

                manager.Clear();

                Assert.True(manager.Empty);
                Assert.False(manager.IsModified);
                Assert.NotEqual(RED, ThemeFile.Load(file).Visualizations[0].Zones["Sides"].FirstAction.Color1Argb);
            });
        }

        [Fact]
        public void BasicModeSavesOneActionAZone()
        {
            withManager((sandbox, manager) =>
            {
                manager.LoadTheme(predefined("Cyberel Nebula"));
                Assert.Equal(WorkingMode.Advanced, manager.ThemeMode);
                Assert.Contains(manager.CurrentVisualization.Zones, zone => zone.Actions.Count > 1);
                string advanced = Path.Combine(sandbox.UserDir, "Advanced.ath");
                manager.SaveTheme(advanced, "Advanced");
                string text = File.ReadAllText(advanced);
                Assert.All(new[] { "Mode=\"Advanced\"", "Type=\"Type1\"", "Type=\"Color\"", "Type=\"Morph\"", "Type=\"Pulse\"", "Duration=\"Normal\"" },
                           name => Assert.Contains(name, text));

                manager.ThemeMode = WorkingMode.Basic;
                Assert.True(manager.IsModified);
                manager.RemoveAdvancedSettings();
                string file = Path.Combine(sandbox.UserDir, "Basic.ath");
                manager.SaveTheme(file, "Basic");

                ThemeData saved = ThemeFile.Load(file);
                Assert.Equal(WorkingMode.Basic, saved.Mode);
                Assert.Contains("Mode=\"Basic\"", File.ReadAllText(file));
                Assert.All(saved.Visualizations[0].Zones, zone => Assert.True(zone.Actions.Count <= 1 && !zone.Loop));
            });
        }

        [Fact]
        public void DeviceSelectionAndDevicesInTheTheme()
        {
            withManager((sandbox, manager) =>
            {
                manager.LoadTheme(sandbox.UserTheme("Mine"));

                Assert.Equal(1, manager.CurrentDeviceID);
                Assert.Equal("CyberelX51", manager.CurrentDevicePID);
                Device device = manager.GetDevices().Single();
                Assert.Equal("Andromeda", device.Model);
                Assert.Equal(DevicesPresenceStatus.PresentInTheme, device.PresenceStatus);

                manager.RemoveDeviceFromTheme(device);
                Assert.Empty(manager.GetDevices());
                Assert.True(manager.IsModified);

                manager.AddDeviceDataToTheme(device);
                Visualization added = manager.GetVisualization("Andromeda", VisualizationType.Type1);
                Assert.Equal(device.DeviceID, added.DeviceID);
                Assert.All(added.Zones, zone => Assert.NotNull(zone.FirstAction));
            });
        }

        [Fact]
        public void ApplicationVisualizationsAddAndRemove()
        {
            withManager((sandbox, manager) =>
            {
                manager.LoadTheme(sandbox.UserTheme("Mine"));

                var game = new Visualization(manager.GetNextVisualizationID(), "Game", VisualizationType.Application, @"C:\Games\game.exe", manager.CurrentDeviceID, "Andromeda");
                manager.GetDefaultZones("Andromeda").ToList().ForEach(game.Zones.Add);
                manager.AddVisualization(game);
                manager.IsModified = true;

                Visualization listed = manager.GetVisualizationsCopyForModel("Andromeda")["Andromeda", "Game"];
                manager.CurrentVisualization = listed;
                Assert.Same(game, manager.CurrentVisualization);
                Assert.Equal(2, manager.GetNextVisualizationID() - 1);
                manager.SaveTheme(manager.Theme, manager.ThemeName);
                Assert.Equal(@"C:\Games\game.exe", ThemeFile.Load(manager.Theme).Visualizations.Get("Andromeda", "Game").ApplicationName);

                var tree = new GarriVel.GalraLix.Editor.Classes.VisualizationsTree(manager.GetVisualizationsCopyForModel("Andromeda"));
                Assert.Equal(3, tree.Branches.Count);
                Assert.Equal(BranchType.Native, tree.Branches[0].BranchType);
                Assert.Equal(VisualizationType.Type1, tree.Branches[0].Visualizations.Single().Type);
                Assert.Empty(tree.Branches[1].Visualizations);
                Assert.True(tree.Branches[2].Visualizations.Remove(manager.CurrentVisualization));
                manager.RemoveVisualization(manager.CurrentVisualization);
                Assert.Null(manager.GetVisualizationsCopyForModel("Andromeda")["Andromeda", "Game"]);
            });
        }

        [Fact]
        public void ZoneActionsAddAndRemove()
        {
            withManager((sandbox, manager) =>
            {
                manager.LoadTheme(sandbox.UserTheme("Mine"));
                manager.ThemeMode = WorkingMode.Advanced;
                Zones zones = manager.CurrentVisualization.Zones;
                Zone head = zones["Head"];

                GarriVel.GalraLix.Tools.Action pulse = head.FirstAction.Duplicate();
                pulse.Type = ActionEnum.Pulse;
                pulse.Color1Argb = RED;
                head.Actions.Add(pulse);
                zones.SetDataModified(false);
                Assert.True(head.Actions.Count < manager.ActionsPerZoneAllowed);
                manager.SaveTheme(manager.Theme, manager.ThemeName);
                Assert.Equal(ActionEnum.Pulse, ThemeFile.Load(manager.Theme).Visualizations[0].Zones["Head"].Actions[1].Type);

                head.Actions.RemoveAt(1);
                zones.SetDataModified(false);
                Assert.True(manager.IsModified);
                manager.SaveTheme(manager.Theme, manager.ThemeName);
                Assert.Single(ThemeFile.Load(manager.Theme).Visualizations[0].Zones["Head"].Actions);
            });
        }

        [Fact]
        public void TempoIsStoredWithinTheModelsRange()
        {
            withManager((sandbox, manager) =>
            {
                manager.LoadTheme(sandbox.UserTheme("Mine"));
                var settings = new ModelSettings("Andromeda");

                manager.ThemeTempo = 500;
                Assert.True(manager.IsModified);
                manager.SaveTheme(manager.Theme, manager.ThemeName);

                Assert.Equal(500, ThemeFile.Load(manager.Theme).Tempo);
                Assert.InRange(500, settings.MinimumTempo, settings.MaximumTempo);
                Assert.True(settings.SupportTempo);
            });
        }
    }
}
