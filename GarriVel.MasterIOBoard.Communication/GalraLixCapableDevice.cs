using System;
using System.Collections.Generic;

namespace GarriVel.MasterIOBoard.Communication
{
    public delegate void DevicesChangedEventHandler(object sender, EventArgs e);

    public interface LightColorController
    {
        bool SetVisualization(VisualizationData data);
    }

    public interface PersistentDataReader
    {
        bool ReadModelFromBoard(ref string response);

        bool GetFirmwareVersion(ref int version);

        bool DefaultLigthsAreEqualTo(List<uint> data);

        bool CanReadLigthsColors();
    }

    public interface PersistentDataWriter
    {
        bool WriteModel(string modelName);

        bool WriteVisualization(DataID id, VisualizationData data);

        bool ClearVisualization(DataID id);

        bool SetDimligths(bool dimLigthsOnBattery, DimLigthsMode mode, int brightness);
    }

    public interface FirmwareUpgrader
    {
        string FirmwareFilesPath { get; set; }

        bool WriteFirmware(bool verify);

        string LatestFirmwareFile();
    }

    public interface ConnectionController
    {
        DeviceStatus Status { get; }

        bool ForceConnection();

        void EnteringIntoS3();

        void ResumingFromS3();
    }
}

namespace GarriVel.GalraLix.Communication
{
    using GarriVel.MasterIOBoard.Communication;

    /// <summary>
    /// A lights device: its identity plus everything its controller, reader, writer, upgrader and connection do.
    /// </summary>
    public interface GalraLixCapableDevice : LightColorController, PersistentDataReader, PersistentDataWriter, FirmwareUpgrader, ConnectionController
    {
        DeviceType DeviceType { get; }

        string ProductId { get; }

        string Model { get; }

        string Description { get; }

        bool IsPresent { get; set; }

        bool IsInstalled { get; set; }
    }
}
