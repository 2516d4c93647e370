using System;
using System.IO;
using System.Linq;
using System.Threading;
using GarriVel.GalraLix.SupportService.Classes;
using GarriVel.GalraLix.Tools;
using Microsoft.Win32;
using Xunit;

namespace GalraLix.Tests.Themes
{
    /// <summary>
    /// Makes this a stand-in machine (a Cyberel X51 unless named), points the product's settings (user themes folder,
    /// active theme) at a scratch folder, starts from the stored states' defaults and puts the previous registry values
    /// back afterwards.
    /// </summary>
    public sealed class ThemesSandbox : IDisposable
    {
        private static readonly string[] values = { "MyDocumentsPath", "PredefinedThemesPath", "StartupPath", "ModelsPath", "GoDarkModeActive", "EnableAPIAccess",
                                                    "Disabled", "IncludeFixedZonesInGoDark", "DimLigths" };
        private readonly object[] saved;
        private readonly object savedActive;
        private readonly IDisposable machine;
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "galralix-themes-" + Guid.NewGuid().ToString("N"));

        public ThemesSandbox(string machineName = "CyberelX51")
        {
            machine = TestEnvironment.Machine(machineName);
            using (var key = Registry.CurrentUser.CreateSubKey(ApplicationSettings.REGISTRY_KEY))
            {
                saved = values.Select(name => key.GetValue(name)).ToArray();
                foreach (string name in values) key.DeleteValue(name, false);
                key.SetValue("MyDocumentsPath", UserDir);
            }
            using (var key = Registry.CurrentUser.CreateSubKey(ThemeManager.ACTIVE_THEME_KEY))
            {
                savedActive = key.GetValue("Theme");
            }
            Registry.CurrentUser.DeleteSubKeyTree(ThemeManager.ACTIVE_THEME_KEY, false);
            Directory.CreateDirectory(UserDir);
        }

        public string UserDir { get { return Path.Combine(Dir, "user"); } }

        /// <summary>A user theme from a shipped one, for the given model.</summary>
        public string UserTheme(string name, string model = "Andromeda")
        {
            string text = File.ReadAllText(Path.Combine(TestEnvironment.RootDir, "CyberelGalraLixTools", "PredefinedThemes", "Cyberel Blue.apt"));
            string path = Path.Combine(UserDir, name + ".ath");
            File.WriteAllText(path, text.Replace("Model=\"Andromeda\"", "Model=\"" + model + "\""));
            return path;
        }

        public void Set(string name, object value)
        {
            using (var key = Registry.CurrentUser.CreateSubKey(ApplicationSettings.REGISTRY_KEY))
            {
                key.SetValue(name, value);
            }
        }

        public void Dispose()
        {
            using (var key = Registry.CurrentUser.CreateSubKey(ApplicationSettings.REGISTRY_KEY))
            {
                for (int i = 0; i < values.Length; i++)
                {
                    if (saved[i] == null) key.DeleteValue(values[i], false); else key.SetValue(values[i], saved[i]);
                }
            }
            Registry.CurrentUser.DeleteSubKeyTree(ThemeManager.ACTIVE_THEME_KEY, false);
            if (savedActive != null)
            {
                using (var key = Registry.CurrentUser.CreateSubKey(ThemeManager.ACTIVE_THEME_KEY)) key.SetValue("Theme", savedActive);
            }
            Directory.Delete(Dir, true);
            machine.Dispose();
        }
    }

    public class SupportServiceTests
    {
        private readonly GalraLixSupportReaderServiceClass reader = new GalraLixSupportReaderServiceClass();
        private readonly GalraLixSupportProcessorServiceClass processor = new GalraLixSupportProcessorServiceClass();

        [Fact]
        public void ListsUserThemesFirstThenTheShippedOnes()
        {
            using (var sandbox = new ThemesSandbox())
            {
                string mine = sandbox.UserTheme("Mine");

                var themes = reader.GetAllThemes();

                Assert.Equal(new[] { "Mine", "Cyberel Blue", "Cyberel Nebula" }, themes.Select(t => t.Name));
                Assert.Equal(new[] { false, true, true }, themes.Select(t => t.IsPredefined));
                Assert.Equal(mine, themes[0].Path);
                Assert.True(File.Exists(themes[1].Path));
            }
        }

        [Fact]
        public void ABrokenPredefinedFolderStillGivesTheUserThemes()
        {
            using (var sandbox = new ThemesSandbox())
            {
                sandbox.UserTheme("Mine");
                sandbox.Set("PredefinedThemesPath", Path.Combine(sandbox.Dir, "missing"));

                Assert.Equal(new[] { "Mine" }, reader.GetAllThemes().Select(t => t.Name));
            }
        }

        [Fact]
        public void SettingAValidThemeMakesItActiveAndNotifiesTheController()
        {
            using (var sandbox = new ThemesSandbox())
            using (var updated = new EventWaitHandle(false, EventResetMode.ManualReset, LightSystemNamedEvents.CONFIGURATION_UPDATED))
            {
                updated.Reset();
                string mine = sandbox.UserTheme("Mine");

                processor.SetActiveTheme(mine);

                Assert.Equal(mine, reader.GetActiveTheme());
                Assert.True(updated.WaitOne(0));
            }
        }

        [Fact]
        public void AnInvalidOrMissingThemeChangesNothing()
        {
            using (var sandbox = new ThemesSandbox())
            using (var updated = new EventWaitHandle(false, EventResetMode.ManualReset, LightSystemNamedEvents.CONFIGURATION_UPDATED))
            {
                updated.Reset();
                string active = sandbox.UserTheme("Active");
                processor.SetActiveTheme(active);
                updated.Reset();
                string broken = Path.Combine(sandbox.UserDir, "Broken.ath");
                File.WriteAllText(broken, "<Theme Mode=");

                processor.SetActiveTheme(broken);
                processor.SetActiveTheme(sandbox.UserTheme("OtherModel", "Unknown"));
                processor.SetActiveTheme(Path.Combine(sandbox.UserDir, "Missing.ath"));

                Assert.Equal(active, reader.GetActiveTheme());
                Assert.False(updated.WaitOne(0));
            }
        }

        [Fact]
        public void TheActiveThemeIsEmptyWhenNoneIsSetOrItsFileWasDeleted()
        {
            using (var sandbox = new ThemesSandbox())
            {
                Assert.Equal("", reader.GetActiveTheme());
                string mine = sandbox.UserTheme("Mine");
                processor.SetActiveTheme(mine);
                File.Delete(mine);

                Assert.Equal("", reader.GetActiveTheme());
            }
        }

        [Fact]
        public void ApiAccessIsStoredAndReadBack()
        {
            using (new ThemesSandbox())
            {
                processor.DisableGalraLixAPI();
                Assert.False(reader.IsGalraLixAPIEnabled());
                processor.EnableGalraLixAPI();
                Assert.True(reader.IsGalraLixAPIEnabled());
            }
        }

        [Fact]
        public void GoDarkAndGoLightSignalTheControllerAndIsGoDarkReadsTheStoredState()
        {
            using (var sandbox = new ThemesSandbox())
            using (var dark = new EventWaitHandle(false, EventResetMode.ManualReset, LightSystemNamedEvents.GO_DARK))
            using (var light = new EventWaitHandle(false, EventResetMode.ManualReset, LightSystemNamedEvents.GO_LIGTH))
            {
                dark.Reset();
                light.Reset();

                processor.GoDark();
                Assert.True(dark.WaitOne(0));
                Assert.False(light.WaitOne(0));
                processor.GoLight();
                Assert.True(light.WaitOne(0));

                sandbox.Set("GoDarkModeActive", 1);
                Assert.True(reader.IsGoDark());
                sandbox.Set("GoDarkModeActive", 0);
                Assert.False(reader.IsGoDark());
            }
        }
    }
}

namespace GalraLix.Tests.Themes
{
    public class ThemeFileTests
    {
        [Fact]
        public void ASavedThemeReadsBackWithItsActionsAndTheModelsLights()
        {
            using (var sandbox = new ThemesSandbox())
            {
                var manager = new ThemeManager(null);
                manager.LoadTheme(Path.Combine(TestEnvironment.RootDir, "CyberelGalraLixTools", "PredefinedThemes", "Cyberel Nebula.apt"));
                string copy = Path.Combine(sandbox.UserDir, "Copy.ath");

                Assert.True(manager.SaveTheme(copy, "Copy"));
                manager.Clear();
                manager.LoadTheme(copy);

                Assert.Equal(WorkingMode.Advanced, manager.ThemeMode);
                Assert.Equal(300, manager.ThemeTempo);
                Zones zones = manager.GetVisualization("Andromeda", VisualizationType.Type1).Zones;
                Assert.Equal(new[] { 1, 2, 4 }, zones.Select(z => z.LedMask));
                Zone front = zones["Front"];
                Assert.True(front.Loop);
                Assert.Equal(new[] { ActionEnum.Morph, ActionEnum.Morph }, front.Actions.Select(a => a.Type).ToArray());
                Assert.Equal(new[] { 0xFFFF0000u, 0xFF0000FFu }, front.Actions.Select(a => a.Color1Argb));
                Assert.Equal(0xFFFF0000u, front.Actions[1].Color2Argb);
            }
        }
    }
}
