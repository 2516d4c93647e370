/*
 * Builds device objects that share one static lights API. On the first call it tries to reach an
 * APIRepository published over .NET remoting on the local machine and takes its Instance; if that
 * throws, it uses an ElevatedAPIClass in this process instead. The device is then assembled from a
 * color controller, data reader and writer that each hold the shared API, a firmware object, and a
 * connection controller and model provider from other factories.
 */
using System;
using GarriVel.MasterIOBoard.Communication;
using GarriVel.MasterIOBoard.Communication.Core;
using GarriVel.GalraLix.Communication.Andromeda.COM;
using GarriVel.GalraLix.Communication.Andromeda.Classes;
using GarriVel.CommandCenter.Tools.Classes;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Remoting.Proxies;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Remoting.Activation;

namespace GarriVel.GalraLix.Communication.Andromeda.Classes
{
    public class ObjectFactory
    {
        /// <summary>
        /// Static, so every factory and device reuses the first API chosen; nothing resets it.
        /// </summary>
        private static LightsAPI api;

        public GalraLixCapableDevice NewGalraLixCapableDevice()
        {
            if (api == null)
            {
                try
                {
                    BinaryClientFormatterSinkProvider binaryProv = new BinaryClientFormatterSinkProvider();
                    // The tick count keeps the channel name distinct, since registering a second
                    // channel under a name already in use throws.
                    TcpClientChannel channel = new TcpClientChannel("GalraLix_Andromeda_tcp_" + System.DateTime.Now.Ticks, binaryProv);

                    ChannelServices.RegisterChannel(channel, false);

                    // GetObject only builds a proxy; the first remote call, reading Instance, is
                    // where an unreachable server throws and the fallback below takes over.
                    APIRepository repository = (APIRepository)Activator.GetObject(typeof(APIRepository), "tcp://localhost:45521/APIRepository_Andromeda_SERVER");
                    api = repository.Instance;
                }
                catch
                {
                    api = new ElevatedAPIClass();
                }
            }

            GarriVel.MasterIOBoard.Communication.Core.ObjectFactory factory =
                new GarriVel.MasterIOBoard.Communication.Core.ObjectFactory();

            return new GalraLixCapableDeviceClass()
                         {
                             LightColorController = newLightColorControllerClass(),
                             PersistentDataReader = newPersistentDataReaderClass(),
                             PersistentDataWriter = newPersistentDataWriterClass(),
                             FirmwareUpgrader = newFirmwareUpgraderClass(),
                             ConnectionController = factory.NewConnectionController(api),
                             ModelProvider = GarriVel.CommandCenter.Tools.Classes.ObjectFactory.NewModelProvider()
                         };

        }

        /// <summary>
        /// Each device gets its own controller, but all of them send through the same shared API.
        /// </summary>
        private LightColorController newLightColorControllerClass()
        {
            LightColorControllerClass result = new LightColorControllerClass();
            result.API = api;
            return result;
        }

        private PersistentDataReader newPersistentDataReaderClass()
        {
            PersistentDataReaderClass result = new PersistentDataReaderClass();
            result.API = api;
            return result;
        }

        private PersistentDataWriter newPersistentDataWriterClass()
        {
            PersistentDataWriterClass result = new PersistentDataWriterClass();
            result.API = api;
            return result;
        }

        private FirmwareUpgrader newFirmwareUpgraderClass()
        {
            return new FirmwareUpgraderClass();
        }
    }
}
