/*
 * Hosts a .NET Remoting TCP server channel on port 45521 and, on server platforms, publishes
 * APIRepository as a singleton service. Start builds and registers the channel, then registers the
 * service type. Stop unregisters the channel and clears the field that isRunning reads, so
 * repeated Start or Stop calls return early.
 */
using System;
using System.Collections;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Remoting.Channels.Tcp;
using System.Windows.Forms;

using GarriVel.GalraLix.Communication.Andromeda.Classes;

using GarriVel.Tools;

namespace GarriVel.GalraLix.RemotingService
{
    public class APIRemotingServiceClass
    {
        TcpServerChannel server = null;
        /// <summary>
        /// Running state comes only from whether the channel field is set.
        /// </summary>
        bool isRunning { get { return (server != null); } }

        public void Start()
        {
            if (isRunning) return;

            var sinkProvider = new BinaryServerFormatterSinkProvider { TypeFilterLevel = System.Runtime.Serialization.Formatters.TypeFilterLevel.Low };
            var properties = new Hashtable();
            properties.Add("port", 45521);
            // The tick suffix makes the channel name vary between starts.
            properties.Add("name", "RemotingService_" + DateTime.Now.Ticks);
            properties.Add("typeFilterLevel", System.Runtime.Serialization.Formatters.TypeFilterLevel.Low);
            // Limits the channel to connections from the local machine.
            properties.Add("rejectRemoteRequests", true);

            server = new TcpServerChannel(properties, sinkProvider);

            ChannelServices.RegisterChannel(server, false);

            initiateAPIAndromedaHosting();
        }

        public void Stop()
        {
            if (!isRunning) return;
            ChannelServices.UnregisterChannel(server);
            server = null;
        }

        private void initiateAPIAndromedaHosting()
        {
            // Any exception from the platform check or registration is swallowed, so Start still
            // returns with the channel registered.
            try
            {
                if (SystemInfo.Platform == Platform.SERVER_X86 ||
                    SystemInfo.Platform == Platform.SERVER_X64)
                {
                    // Singleton mode has one APIRepository instance serve every call at this URI.
                    RemotingConfiguration.RegisterWellKnownServiceType(typeof(APIRepository), "APIRepository" + "_Andromeda" + "_SERVER", WellKnownObjectMode.Singleton);
                }
            }
            catch
            {
            }
        }
    }
}
