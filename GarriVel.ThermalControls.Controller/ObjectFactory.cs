using System;
using System.IO;
using GarriVel.ThermalControls.Domain;
using GarriVel.ThermalControls.Domain.Classes;
using GarriVel.ThermalControls.Domain.Profiles;
using GarriVel.ThermalControls.Domain.Profiles.Classes;

namespace GarriVel.ThermalControls.Controller
{
    /// <summary>
    /// The thermal domain objects as the controller uses them.
    /// </summary>
    public static class ObjectFactory
    {
        public static ThermalMonitorHolder NewThermalMonitorHolder()
        {
            return new ThermalMonitorHolderClass();
        }

        public static CommunicationService NewCommunicationService()
        {
            return new CommunicationServiceClass();
        }

        public static ProfileProcessor NewProfileProcessor()
        {
            return new ProfileProcessorClass();
        }
    }

    public static class ApplicationSettings
    {
        /// <summary>
        /// The folder the controller runs from, where the Command Center is installed too.
        /// </summary>
        public static string StartupPath
        {
            get { return AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar); }
        }
    }
}
