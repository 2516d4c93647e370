using System;
using System.Collections.Generic;
using GarriVel.CommandCenter.Tools.Classes;
using GarriVel.MasterIOBoard.Communication;

namespace GarriVel.GalraLix.Communication.Core.Classes
{
    /// <summary>
    /// A lights device made of parts: each call goes to the controller, reader, writer, upgrader or connection the factory set.
    /// </summary>
    public class GalraLixCapableDeviceBase : IDisposable
    {
        public LightColorController LightColorController { get; set; }

        public PersistentDataReader PersistentDataReader { get; set; }

        public PersistentDataWriter PersistentDataWriter { get; set; }

        public FirmwareUpgrader FirmwareUpgrader { get; set; }

        public ConnectionController ConnectionController { get; set; }

        public ModelProvider ModelProvider { get; set; }

        public DeviceStatus Status
        {
            get { return ConnectionController.Status; }
        }

        public string FirmwareFilesPath
        {
            get { return FirmwareUpgrader.FirmwareFilesPath; }
            set { FirmwareUpgrader.FirmwareFilesPath = value; }
        }

        /// <summary>
        /// A board that keeps no model of its own answers with the machine's model.
        /// </summary>
        public bool ReadModelFromBoard(out string response)
        {
            response = string.Empty;
            bool result = PersistentDataReader.ReadModelFromBoard(ref response);
            if (result && string.IsNullOrEmpty(response) && ModelProvider != null)
                response = ModelProvider.Model;
            return result;
        }

        public bool GetFirmwareVersion(out int version)
        {
            version = 0;
            return PersistentDataReader.GetFirmwareVersion(ref version);
        }

        public bool DefaultLigthsAreEqualTo(List<uint> data)
        {
            return PersistentDataReader.DefaultLigthsAreEqualTo(data);
        }

        public bool CanReadLigthsColors()
        {
            return PersistentDataReader.CanReadLigthsColors();
        }

        public bool SetVisualization(VisualizationData data)
        {
            return LightColorController.SetVisualization(data);
        }

        public bool WriteVisualization(DataID id, VisualizationData data)
        {
            return PersistentDataWriter.WriteVisualization(id, data);
        }

        public bool ClearVisualization(DataID id)
        {
            return PersistentDataWriter.ClearVisualization(id);
        }

        public bool SetDimligths(bool dimLigthsOnBattery, DimLigthsMode mode, int brightness)
        {
            return PersistentDataWriter.SetDimligths(dimLigthsOnBattery, mode, brightness);
        }

        public bool WriteFirmware(bool verify)
        {
            return FirmwareUpgrader.WriteFirmware(verify);
        }

        public string LatestFirmwareFile()
        {
            return FirmwareUpgrader.LatestFirmwareFile();
        }

        public bool ForceConnection()
        {
            return ConnectionController.ForceConnection();
        }

        public void EnteringIntoS3()
        {
            ConnectionController.EnteringIntoS3();
        }

        public void ResumingFromS3()
        {
            ConnectionController.ResumingFromS3();
        }

        public void Dispose()
        {
            (ConnectionController as IDisposable)?.Dispose();
        }
    }
}
