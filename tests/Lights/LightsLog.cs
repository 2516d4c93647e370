using System;
using System.IO;
using System.Runtime.Remoting;
using GarriVel.GalraLix.Communication.Andromeda.Classes;

namespace GalraLix.Tests.Lights
{
    /// <summary>Points the lights stand-in's log (GALRALIX_LIGHTS_LOG) at a fresh file until disposed.</summary>
    public sealed class LightsLog : IDisposable
    {
        public readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "lights-" + Guid.NewGuid() + ".log");

        public LightsLog()
        {
            Environment.SetEnvironmentVariable("GALRALIX_LIGHTS_LOG", Path);
        }

        public string[] Lines => File.Exists(Path) ? File.ReadAllLines(Path) : new string[0];

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("GALRALIX_LIGHTS_LOG", null);
            File.Delete(Path);
        }

        /// <summary>A colour command of the board: cmd[1] 0x03, zone mask in cmd[3..5], RGB in cmd[6..8].</summary>
        public static byte[] ColorCommand(byte zones, uint rgb)
        {
            return new byte[] { 0x02, 0x03, 0x00, 0x00, 0x00, zones, (byte)(rgb >> 16), (byte)(rgb >> 8), (byte)rgb };
        }
    }

    /// <summary>
    /// Runs device code in a fresh AppDomain, because 002 keeps its API and device in statics for the life of a domain.
    /// </summary>
    public sealed class IsolatedDevice : IDisposable
    {
        private readonly AppDomain domain;

        public IsolatedDevice()
        {
            domain = AppDomain.CreateDomain("lights-" + Guid.NewGuid(), null, AppDomain.CurrentDomain.SetupInformation);
            Session = (DeviceSession)domain.CreateInstanceAndUnwrap(typeof(DeviceSession).Assembly.FullName, typeof(DeviceSession).FullName);
        }

        public DeviceSession Session { get; private set; }

        public void Dispose()
        {
            AppDomain.Unload(domain);
        }
    }

    public class DeviceSession : MarshalByRefObject
    {
        /// <summary>Takes the device as a program does; true when its API is the remote one.</summary>
        public bool TakeDeviceIsRemote()
        {
            GarriVel.GalraLix.Communication.GalraLixCapableDevice device = GalraLixCapableDeviceRepository.Instance;
            object api = typeof(ObjectFactory).GetField("api", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
            return RemotingServices.IsTransparentProxy(api);
        }

        public bool SetColor(byte zones, uint rgb)
        {
            var data = new GarriVel.MasterIOBoard.Communication.VisualizationData();
            data.Commands.Add(LightsLog.ColorCommand(zones, rgb));
            return GalraLixCapableDeviceRepository.Instance.SetVisualization(data);
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }
    }
}
