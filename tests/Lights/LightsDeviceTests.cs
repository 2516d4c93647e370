using GarriVel.GalraLix.Communication;
using GarriVel.GalraLix.Communication.Andromeda.Classes;
using GarriVel.GalraLix.RemotingService;
using GarriVel.MasterIOBoard.Communication;
using Xunit;

namespace GalraLix.Tests.Lights
{
    public class LightsDeviceTests
    {
        [Fact]
        public void SetVisualization_SendsZoneColoursReducedToFourBits()
        {
            using (TestEnvironment.Machine("CyberelX51"))
            using (var log = new LightsLog())
            {
                GalraLixCapableDevice device = GalraLixCapableDeviceRepository.Instance;
                string model = null;
                Assert.True(((PersistentDataReader)device).ReadModelFromBoard(ref model));
                Assert.Equal(new[] { "Andromeda", "CyberelX51" }, new[] { device.Model, model });
                Assert.Equal(DeviceStatus.CONNECTED, device.Status);

                var data = new VisualizationData();
                data.Commands.Add(LightsLog.ColorCommand(1, 0xFF8010));
                data.Commands.Add(new byte[] { 0x02, 0x04, 0, 0, 0, 7, 0xFF, 0xFF, 0xFF });
                data.Commands.Add(LightsLog.ColorCommand(6, 0x00FF00));
                Assert.True(device.SetVisualization(data));

                Assert.Equal(new[] { "SetLightColor(0x1, 0x0F0F0801)", "SetLightColor(0x6, 0x0F000F00)" }, log.Lines);
            }
        }

        [Fact]
        public void WriteVisualization_PersistsPowerOnAndBatteryColours()
        {
            using (TestEnvironment.Machine("CyberelX51"))
            using (var log = new LightsLog())
            {
                GalraLixCapableDevice device = GalraLixCapableDeviceRepository.Instance;
                var blue = new VisualizationData();
                blue.Commands.Add(LightsLog.ColorCommand(1, 0x0000FF));
                var red = new VisualizationData();
                red.Commands.Add(LightsLog.ColorCommand(2, 0xFF0000));

                Assert.True(device.WriteVisualization(DataID.POWERON, blue));
                Assert.True(device.WriteVisualization(DataID.BATTERY, red));
                Assert.True(device.ClearVisualization(DataID.BATTERY));
                Assert.False(device.WriteVisualization((DataID)2, red)); // a DataID other than POWERON and BATTERY
                Assert.True(device.SetVisualization(red));

                Assert.Equal(new[]
                {
                    "SetLightColorDataForPState(0x1, 0x0F00000F, 0)",
                    "SetLightColorDataForPState(0x2, 0x0F0F0000, 3)",
                    "SetLightColorDataForPState(0x7, 0xFF000000, 3)",
                    "SetLightColor(0x2, 0x0F0F0000)"
                }, log.Lines);
            }
        }

        [Fact]
        public void Device_UsesTheServiceApiWhenRunning_ElseTheLocalOne()
        {
            using (TestEnvironment.Machine("CyberelX51"))
            using (var log = new LightsLog())
            {
                var service = new APIRemotingServiceClass();
                service.Start();
                try
                {
                    using (var client = new IsolatedDevice())
                    {
                        Assert.True(client.Session.TakeDeviceIsRemote());
                        Assert.True(client.Session.SetColor(4, 0x102030));
                    }
                }
                finally
                {
                    service.Stop();
                }
                using (var client = new IsolatedDevice())
                {
                    Assert.False(client.Session.TakeDeviceIsRemote());
                    Assert.True(client.Session.SetColor(4, 0x102030));
                }
                Assert.Equal(new[] { "SetLightColor(0x4, 0x0F010203)", "SetLightColor(0x4, 0x0F010203)" }, log.Lines);
            }
        }
    }
}
