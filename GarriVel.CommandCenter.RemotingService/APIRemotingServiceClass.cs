using GarriVel;
using GarriVel.CommandCenter.RemotingService.Domain.Classes;
using GarriVel.MasterIOBoard.Communication;
using GarriVel.ThermalControls.Domain.Classes;
using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using System.Collections;
using GarriVel.Tools;
using GarriVel.Tools.Classes;
using GarriVel.Keypad.Domain.Classes;

namespace GarriVel.CommandCenter.RemotingService
{
    public class APIRemotingServiceClass
	{
        TcpServerChannel server;

        bool isRunning { get { return server != null; } }
        
        //
        // Method definitions
        //
        public void Start()
        {
            if (isRunning)
                return;

            BinaryServerFormatterSinkProvider serverProvider = new BinaryServerFormatterSinkProvider();
            serverProvider.TypeFilterLevel = System.Runtime.Serialization.Formatters.TypeFilterLevel.Low;

            Hashtable properties = new Hashtable();
            properties.Add("port", 45520);
            properties.Add("name", "RemotingService_" + DateTime.Now.Ticks);
            properties.Add("typeFilterLevel", System.Runtime.Serialization.Formatters.TypeFilterLevel.Low);
            properties.Add("rejectRemoteRequests", true);
            server = new TcpServerChannel(properties, serverProvider);

            ChannelServices.RegisterChannel(server, false);

            string model = ObjectFactory.NewWMIModelReader().Read();
            switch (model.ToUpper())
            {
                case "M18X":
                    initiateAPI0518Hosting();
                    initiateProfileManagerHosting();
                    initiateMacroRecordingSynchronizerHosting();
                    break;

                case "AREA51":
                case "AURORA":
                case "AURORAR3":
                case "AURORAR4":
                    initiateAPI0513Hosting();
                    initiateThermalMonitorHosting();
                    break;
            }

            initiateApplicationLaunchWatcherHosting();
        }

        public void Stop()
        {
            if (!isRunning)
                return;

            ChannelServices.UnregisterChannel(server);
            server = null;
        }

        private void initiateAPI0513Hosting()
        {
            try
            {
                switch (SystemInfo.Platform)
                {
                    case Platform.IX4_NVIDIA:
                    case Platform.IX4_ATI:
                        RemotingConfiguration.RegisterWellKnownServiceType(typeof(MasterIOBoard.Communication.PID0x513.APIRepository), "APIRepository_0513_SERVER", WellKnownObjectMode.Singleton);
                        break;
                }
            }
            catch
            { }
        }

        private void initiateAPI0518Hosting()
        {
            try
            {
                switch (SystemInfo.Platform)
                {
                    case Platform.M18X_I_NVIDIA:
                    case Platform.M18X_II_NVIDIA:
                        RemotingConfiguration.RegisterWellKnownServiceType(typeof(MasterIOBoard.Communication.PID0x518.APIRepository), "APIRepository_0518_SERVER", WellKnownObjectMode.Singleton);
                        break;
                }
            }
            catch
            { }
        }

        private void initiateThermalMonitorHosting()
        {
            try
            {
                switch (SystemInfo.Platform)
                {
                    case Platform.IX4_NVIDIA:
                    case Platform.IX4_ATI:
                        RemotingConfiguration.RegisterWellKnownServiceType(typeof(ThermalMonitorClass), "ThermalMonitor_SERVER", WellKnownObjectMode.Singleton);
                        break;
                }
            }
            catch
            { }
        }

        private void initiateApplicationLaunchWatcherHosting()
        {
            try
            {
                RemotingConfiguration.RegisterWellKnownServiceType(typeof(ApplicationLaunchWatcherClass), "ApplicationLaunchWatcher_SERVER", WellKnownObjectMode.Singleton);
            }
            catch { }
        }

        private void initiateProfileManagerHosting()
        {
            try
            {
                switch (SystemInfo.Platform)
                {
                    case Platform.M18X_I_NVIDIA:
                    case Platform.M18X_II_NVIDIA:
                        RemotingConfiguration.RegisterWellKnownServiceType(typeof(ProfileManagerClass), "KeypadProfileManager_SERVER", WellKnownObjectMode.Singleton);                        
                        break;
                }
            }
            catch { }
        }

        private void initiateMacroRecordingSynchronizerHosting()
        {
            try
            {
                switch (SystemInfo.Platform)
                {
                    case Platform.M18X_I_NVIDIA:
                    case Platform.M18X_II_NVIDIA:
                        RemotingConfiguration.RegisterWellKnownServiceType(typeof(MacroRecordingSynchronizerClass), "MacroRecordingSynchronizer_SERVER", WellKnownObjectMode.Singleton);
                        break;
                }
            }
            catch { }
        }
    }
}
