using System.Linq;
using System.Text;
using GalraLix.Tests.Lights;
using GalraLix.Tests.Themes;
using GarriVel.CommandCenter.Tools.Classes;
using GarriVel.GalraLix.Tools;
using LightFX;
using LightFX.Exceptions;
using Xunit;

namespace GalraLix.Tests.Editor
{
    /// <summary>
    /// The editor's previews beneath its views: the live preview's LightFX calls (as the real-time
    /// preview manager makes them) reaching the lights stand-in, the on-screen preview's colour per
    /// step, and the keypad bank colours.
    /// </summary>
    public class EditorPreviewTests
    {
        /// <summary>The live preview after a zone colour edit: one LightFX colour per LED of every zone's first action.</summary>
        [Fact]
        public void ZoneColourEditShowsOnTheLights()
        {
            using (var sandbox = new ThemesSandbox())
            using (var log = new LightsLog())
            using (var repository = GarriVel.GalraLix.Tools.Classes.ObjectFactory.NewGalraLixDeviceRepository())
            {
                var manager = new EditorThemeManagerClass(repository);
                manager.LoadTheme(sandbox.UserTheme("Mine"));
                manager.CurrentVisualization.Zones["Front"].FirstAction.Color1Argb = 0xFFFF0000;

                var lightFX = new LightFXController(false, false);
                lightFX.LFX_Initialize();
                uint count;
                lightFX.LFX_GetNumDevices(out count);
                int device = Enumerable.Range(0, (int)count).First(i =>
                {
                    StringBuilder description;
                    LFX_DeviceType type;
                    lightFX.LFX_GetDeviceDescription((uint)i, out description, 255, out type);
                    return description.ToString() == repository.MainDevice.Description;
                });
                lightFX.LFX_SetTiming(manager.ThemeTempo);
                foreach (Zone zone in manager.CurrentVisualization.Zones)
                {
                    foreach (Led led in zone.Groups.SelectMany(group => group.Leds))
                    {
                        uint argb = zone.FirstAction.Color1Argb;
                        lightFX.LFX_SetLightActionColorExByID((uint)device, (uint)led.LedID, zone.FirstAction.Type,
                            new LFX_ColorStruct((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb), new LFX_ColorStruct(255, 0, 0, 0));
                    }
                }
                Assert.True(lightFX.LFX_Update());
                lightFX.LFX_Release();

                Assert.Contains("SetLightColor(0x2, 0x0F0F0000)", log.Lines);
                Assert.Equal(3, log.Lines.Length);
            }
        }

        [Fact]
        public void LightFXNeedsInitializeAndAKnownDevice()
        {
            using (TestEnvironment.Machine("CyberelX51"))
            {
                var lightFX = new LightFXController(false, false);
                uint count;
                Assert.Throws<LightFXException>(() => lightFX.LFX_GetNumDevices(out count));

                lightFX.LFX_Initialize();
                lightFX.LFX_GetNumDevices(out count);
                Assert.False(lightFX.LFX_SetLightActionColorExByID(count, 1, ActionEnum.Color, new LFX_ColorStruct(255, 1, 2, 3), new LFX_ColorStruct()));
                lightFX.LFX_Release();
            }
        }

        /// <summary>A zone the editor creates (one colour action), its actions replaced by the given ones.</summary>
        private static Zone zoneWith(params object[] actions)
        {
            Zone zone = new EditorThemeManagerClass(null).GetDefaultZones("Andromeda")["Head"];
            GarriVel.GalraLix.Tools.Action template = zone.FirstAction;
            zone.Actions.Clear();
            for (int i = 0; i < actions.Length; i += 4)
            {
                GarriVel.GalraLix.Tools.Action action = template.Duplicate();
                action.Type = (ActionEnum)actions[i];
                action.Color1Argb = (uint)actions[i + 1];
                action.Color2Argb = (uint)actions[i + 2];
                action.Duration = (DurationEnum)actions[i + 3];
                zone.Actions.Add(action);
            }
            return zone;
        }

        [Fact]
        public void OnScreenPreviewIterations()
        {
            Zone zone = zoneWith(ActionEnum.Color, 0xFFFF0000u, 0xFF000000u, DurationEnum.Normal,
                                 ActionEnum.Morph, 0xFF000000u, 0xFF0000FFu, DurationEnum.Normal);
            bool over;

            Assert.Equal(0xFFFF0000u, zone.GetArgbForIteration(0, out over));
            Assert.False(over);
            Assert.Equal(0xFF000000u, zone.GetArgbForIteration(Zone.ACTION_STEPS, out over));
            Assert.Equal(0xFF0000FFu, zone.GetArgbForIteration(2 * Zone.ACTION_STEPS - 1, out over));
            Assert.True(over);
            Assert.Equal(0xFF0000FFu, zone.GetArgbForIteration(5 * Zone.ACTION_STEPS, out over));

            zone.Loop = true;
            Assert.Equal(0xFFFF0000u, zone.GetArgbForIteration(2 * Zone.ACTION_STEPS, out over));
            Assert.True(over);
        }

        [Fact]
        public void PulseIsDarkInItsSecondHalf()
        {
            Zone zone = zoneWith(ActionEnum.Pulse, 0xFF00FF00u, 0xFF000000u, DurationEnum.Long);
            bool over;

            Assert.Equal(0xFF00FF00u, zone.GetArgbForIteration(Zone.ACTION_STEPS - 1, out over));
            Assert.Equal(0xFF000000u, zone.GetArgbForIteration(Zone.ACTION_STEPS, out over));
            Assert.False(over);
            Assert.Equal(0u, zoneWith().GetArgbForIteration(0, out over) & 0x00FFFFFF);
            Assert.True(over);
        }

        [Fact]
        public void KeypadBankColourIsStored()
        {
            string bank = "EditorTestBank";
            try
            {
                new BankColorDataWriterClass().Write(bank, "#FF112233");

                Assert.Contains(BankRegistry.ReadColors(), pair => pair.Key == bank && pair.Value == "#FF112233");
            }
            finally
            {
                using (var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(BankRegistry.BanksKey, true))
                {
                    key.DeleteValue(bank, false);
                }
            }
        }
    }
}

namespace GalraLix.Tests.Editor
{
    using System.Threading;
    using GarriVel.GalraLix.Editor.Tools;

    public class EditorEventManagerTests
    {
        /// <summary>The controller's "loaded" signal reaches the editor only while it monitors.</summary>
        [Fact]
        public void ControllerLoadedArrivesWhileMonitoring()
        {
            var manager = new EditorEventManagerClass();
            var arrived = new AutoResetEvent(false);
            manager.UpdateControllerLoadedArrived += (sender, e) => arrived.Set();
            var loaded = new NamedEvent(ControllerStatusNamedEvents.CONTROLLER_LOADED, false, false);

            manager.StartMonitoring();
            loaded.Set();
            Assert.True(arrived.WaitOne(2000));

            manager.StopMonitoring();
            loaded.Set();
            Assert.False(arrived.WaitOne(300));
            loaded.Reset();
        }
    }
}
