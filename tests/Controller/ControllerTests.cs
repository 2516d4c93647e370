using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using GarriVel.GalraLix.Controller;
using GarriVel.GalraLix.Controller.Classes;
using GarriVel.GalraLix.SupportService.Classes;
using GarriVel.GalraLix.Tools;
using GalraLix.Tests.Themes;
using Xunit;

namespace GalraLix.Tests.Controller
{
    /// <summary>
    /// The controller as its start builds it, on a stand-in machine, with its settings, themes and model data in
    /// a scratch folder (a themes sandbox) and the lights stand-in logging to a file.
    /// The scratch model data marks the Head zone as a status (fixed) zone and supports brightness.
    /// </summary>
    public sealed class ControllerSandbox : IDisposable
    {
        public const string Green = "0x0F000F00", Red = "0x0F0F0000", Blue = "0x0F00040F", Black = "0x0F000000";
        private readonly ThemesSandbox themes;
        public ControllerMainForm Form;

        public ControllerSandbox(string machineName = "CyberelX51")
        {
            themes = new ThemesSandbox(machineName);
            string tools = Path.Combine(TestEnvironment.RootDir, "CyberelGalraLixTools");
            Directory.CreateDirectory(Path.Combine(Dir, "Models"));
            File.WriteAllText(Path.Combine(Dir, "Models", "Andromeda.xml"), File.ReadAllText(Path.Combine(tools, "Models", "Andromeda.xml"))
                .Replace("<Zone Name=\"Head\"", "<Zone Fixed=\"true\" Name=\"Head\"").Replace("SupportChangeBrightness=\"false\"", "SupportChangeBrightness=\"true\""));
            Set("ModelsPath", Path.Combine(Dir, "Models"));
            Set("PredefinedThemesPath", Path.Combine(tools, "PredefinedThemes"));
            Set("StartupPath", Dir);
            // The active theme: green, red while "sleep" has the focus.
            string theme = Path.Combine(themes.UserDir, "Mine.ath");
            string zones = string.Join("", new[] { "Head", "Front", "Sides" }.Select(zone => "<Zone Name=\"" + zone + "\"><Action Type=\"Color\" Color1=\"{0}\" Color2=\"#FF000000\" /></Zone>"));
            File.WriteAllText(theme, "<Theme Mode=\"Advanced\" Tempo=\"200\">" +
                "<Visualization ID=\"1\" Name=\"Main\" Type=\"Type1\" Application=\"\" DeviceID=\"1\" Model=\"Andromeda\">" + string.Format(zones, "#FF00FF00") + "</Visualization>" +
                "<Visualization ID=\"2\" Name=\"Sleep\" Type=\"Application\" Application=\"sleep.exe\" DeviceID=\"1\" Model=\"Andromeda\">" + string.Format(zones, "#FFFF0000") + "</Visualization></Theme>");
            new ThemeManager(null).SetThemeAsActive(theme);
            Environment.SetEnvironmentVariable("GALRALIX_LIGHTS_LOG", Path.Combine(Dir, "lights.log"));
        }

        public string Dir
        {
            get { return themes.Dir; }
        }

        public void Set(string name, object value)
        {
            themes.Set(name, value);
        }

        /// <summary>Builds the form and runs its Load as the program's start does.</summary>
        public ControllerMainForm Start()
        {
            Form = new ControllerMainForm();
            Invoke("load", null, EventArgs.Empty);
            // The watchdog sets its run flag when it starts: closing before that would leave it running.
            Thread watchdog = Field<Thread>("watchDogEnableControllerThread");
            WaitFor(() => (watchdog.ThreadState & System.Threading.ThreadState.WaitSleepJoin) != 0);
            return Form;
        }

        public object Invoke(string method, params object[] args)
        {
            return typeof(ControllerMainForm).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Form, args);
        }

        public T Field<T>(string name)
        {
            return (T)typeof(ControllerMainForm).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Form);
        }

        /// <summary>The lights log's lines from the given one on.</summary>
        public string[] Lights(int from = 0)
        {
            string path = Path.Combine(Dir, "lights.log");
            return File.Exists(path) ? File.ReadAllLines(path).Skip(from).ToArray() : new string[0];
        }

        /// <summary>True when, from line "from" on, the three zones (Head, Front, Sides) were last set to these colours.</summary>
        public bool Shows(int from, string head, string front, string sides)
        {
            string[] lines = Lights(from);
            return lines.Length >= 3 && lines.Skip(lines.Length - 3).SequenceEqual(Zones(head, front, sides));
        }

        /// <summary>True when, from line "from" on, all three zones were set to this colour at some time.</summary>
        public bool Showed(int from, string color)
        {
            return string.Join("\n", Lights(from)).Contains(string.Join("\n", Zones(color, color, color)));
        }

        private static string[] Zones(string head, string front, string sides)
        {
            return new[] { "SetLightColor(0x1, " + head + ")", "SetLightColor(0x2, " + front + ")", "SetLightColor(0x4, " + sides + ")" };
        }

        public static bool WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 100 && !condition(); i++)
                Thread.Sleep(100);
            return condition();
        }

        public void Dispose()
        {
            if (Form != null && !Form.IsDisposed)
            {
                Invoke("closingApplication");
                ((IDisposable)Form).Dispose();
            }
            Environment.SetEnvironmentVariable("GALRALIX_LIGHTS_LOG", null);
            themes.Dispose();
        }
    }

    public class ControllerTests
    {
        private const string G = ControllerSandbox.Green, R = ControllerSandbox.Red, B = ControllerSandbox.Blue, K = ControllerSandbox.Black;

        [Theory]
        [InlineData(null)]
        [InlineData("Disabled")]
        [InlineData("GoDarkModeActive")]
        public void StartShowsTrayIconAndRestoresStoredState(string stored)
        {
            using (var sandbox = new ControllerSandbox())
            {
                if (stored != null)
                    sandbox.Set(stored, 1);
                sandbox.Start();

                Assert.True(GalraLixTrayIcon.Icon.Visible);
                Assert.NotNull(GalraLixTrayIcon.Icon.ContextMenu);
                Assert.Null(sandbox.Field<MenuItem>("dimLigthsOnBattery")); // a desktop
                Assert.Equal(stored == null, sandbox.Field<bool>("monitoringEnabled"));
                if (stored == null)
                    Assert.True(sandbox.Shows(0, G, G, G));
                else if (stored == "Disabled")
                    Assert.Empty(sandbox.Lights());
                else
                    Assert.True(sandbox.Shows(0, G, K, K)); // Head is a status zone: kept lit
                Assert.Equal(stored == "Disabled", ApplicationSettings.Disabled);
                Assert.Equal(stored == "GoDarkModeActive", ApplicationSettings.GoDarkModeActive);
            }
        }

        [Fact]
        public void DisablingShowsDefaultLightsAndEnablingTheThemeAgain()
        {
            using (var sandbox = new ControllerSandbox())
            {
                sandbox.Start();
                sandbox.Field<MenuItem>("enableMenuItem").PerformClick();
                Assert.True(sandbox.Shows(0, B, B, B)); // the first predefined theme
                Assert.True(ApplicationSettings.Disabled);

                int mark = sandbox.Lights().Length;
                sandbox.Field<MenuItem>("enableMenuItem").PerformClick();
                Assert.True(sandbox.Shows(mark, G, G, G));
                Assert.False(ApplicationSettings.Disabled);
            }
        }

        // Starting dark (above) keeps the status zone lit; here the setting asks to include it.
        [Fact]
        public void GoDarkBlacksZonesAndGoLightRestoresTheme()
        {
            using (var sandbox = new ControllerSandbox())
            {
                sandbox.Set("IncludeFixedZonesInGoDark", 1);
                sandbox.Start();
                MenuItem goDark = sandbox.Field<MenuItem>("goDarkGoLightMenuItem");
                goDark.PerformClick();
                Assert.True(sandbox.Shows(0, K, K, K));
                Assert.True(ApplicationSettings.GoDarkModeActive);
                Assert.False(sandbox.Field<MenuItem>("apiMenuItem").Enabled);

                int mark = sandbox.Lights().Length;
                goDark.PerformClick();
                Assert.True(sandbox.Shows(mark, G, G, G));
                Assert.False(ApplicationSettings.GoDarkModeActive);
                Assert.True(sandbox.Field<MenuItem>("apiMenuItem").Enabled);
            }
        }

        [Fact]
        public void GoDarkAndGoLightFromTheSupportServiceReachTheController()
        {
            using (var sandbox = new ControllerSandbox())
            {
                var service = new GalraLixSupportProcessorServiceClass();
                sandbox.Start();
                service.GoDark();
                Assert.True(ControllerSandbox.WaitFor(() => ApplicationSettings.GoDarkModeActive));
                Assert.True(sandbox.Shows(0, G, K, K));

                int mark = sandbox.Lights().Length;
                service.GoLight();
                Assert.True(ControllerSandbox.WaitFor(() => sandbox.Shows(mark, G, G, G)));
                Assert.False(ApplicationSettings.GoDarkModeActive);
            }
        }

        [Fact]
        public void QuickChangeColourBecomesTheActiveTheme()
        {
            using (var sandbox = new ControllerSandbox())
            {
                sandbox.Start();
                int mark = sandbox.Lights().Length;
                MenuItem red = sandbox.Field<MenuItem>("quickChangeMenuItem").MenuItems[0];
                Assert.Equal("#FFFF0000", ((ColorData)red.Tag).RealColor);
                red.PerformClick();

                Assert.True(ControllerSandbox.WaitFor(() => sandbox.Shows(mark, R, R, R)));
                Assert.True(new ThemeManager(null).IsQuickChangeThemeActive);
                Assert.True(File.Exists(Path.Combine(sandbox.Dir, "user", "Quick Change.ath")));
            }
        }

        [Fact]
        public void ApiAccessAndStatusZonesTogglesPersist()
        {
            using (var sandbox = new ControllerSandbox())
            {
                sandbox.Start();
                Assert.True(sandbox.Field<MenuItem>("keepFixedZonesOnMenuItem").Visible);
                sandbox.Field<MenuItem>("apiMenuItem").PerformClick();
                sandbox.Field<MenuItem>("keepFixedZonesOnMenuItem").PerformClick();
                Assert.False(ApplicationSettings.EnableAPIAccess);
                Assert.True(ApplicationSettings.IncludeFixedZonesInGoDark);
            }
        }

        [Fact]
        public void LaunchedApplicationWithItsVisualizationSwitchesTheLights()
        {
            using (var sandbox = new ControllerSandbox())
            {
                sandbox.Start();
                int mark = sandbox.Lights().Length;
                Process.Start("sleep", "2").Dispose();
                // Other programs launched meanwhile switch back to the main visualization: look for the switch itself.
                Assert.True(ControllerSandbox.WaitFor(() => sandbox.Showed(mark, R)));
            }
        }

        [Fact]
        public void DimLightsItemsOnALaptopWithTheirStoredChecks()
        {
            using (var laptop = new ControllerSandbox("M18xR2"))
            {
                laptop.Set("DimLigths", (int)DimLigths.ALWAYS_BATTERY_ONLY);
                laptop.Start();
                MenuItem onBattery = laptop.Field<MenuItem>("dimLigthsOnBattery"), always = laptop.Field<MenuItem>("keepDimLigthsAlways");
                Assert.True(onBattery.Checked);
                Assert.True(onBattery.Enabled);
                Assert.False(always.Checked);

                always.PerformClick();
                Assert.False(onBattery.Enabled);
                Assert.Equal(DimLigths.BATTERY_ALWAYS_IN_BOTH, ApplicationSettings.DimLigths);
            }
        }

        [Fact]
        public void ExitJoinsWatchdogAndLeavesTheLightsAsStored()
        {
            using (var sandbox = new ControllerSandbox())
            {
                sandbox.Start();
                Thread watchdog = sandbox.Field<Thread>("watchDogEnableControllerThread");
                int mark = sandbox.Lights().Length;
                sandbox.Invoke("trayIcon_ExitGalraLix", null, EventArgs.Empty);

                Assert.False(watchdog.IsAlive);
                Assert.Empty(sandbox.Lights(mark));
                Assert.False(ApplicationSettings.Disabled);
                ((IDisposable)sandbox.Form).Dispose();
            }
        }

        [Fact]
        public void OpenEditorStartsTheEditorProgram()
        {
            using (var sandbox = new ControllerSandbox())
            {
                // The editor (WPF) does not run here: a script in its place records that it was started.
                string editor = Path.Combine(sandbox.Dir, "TorteRia.exe");
                File.WriteAllText(editor, "#!/bin/sh\necho \"$0\" > \"$(dirname \"$0\")/started\"\n");
                Process.Start("chmod", "+x \"" + editor + "\"").WaitForExit();
                sandbox.Start();
                GalraLixTrayIcon.Icon.ContextMenu.MenuItems[0].PerformClick();

                string started = Path.Combine(sandbox.Dir, "started");
                Assert.True(ControllerSandbox.WaitFor(() => File.Exists(started) && File.ReadAllText(started).Trim() == editor));
            }
        }
    }
}
