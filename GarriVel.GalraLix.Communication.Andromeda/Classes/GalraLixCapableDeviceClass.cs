/*
 * Describes the Andromeda device and maps the interfaces it implements onto members inherited from
 * GalraLixCapableDeviceBase: each explicitly implemented reader, writer, color, firmware and
 * connection member forwards to the same-named base member, whose helpers ObjectFactory assigns as
 * properties. The fixed properties report the device type, product id and model. WriteModel is
 * answered here with true and writes nothing.
 */
using System;
using System.Collections.Generic;
using GarriVel.GalraLix.Communication.Core.Classes;
using GarriVel.MasterIOBoard.Communication;
using GarriVel.Tools;
using GarriVel.GalraLix.Communication.Andromeda.COM;

namespace GarriVel.GalraLix.Communication.Andromeda.Classes
{
    public class GalraLixCapableDeviceClass : GalraLixCapableDeviceBase, GalraLixCapableDevice, LightColorController, PersistentDataReader, PersistentDataWriter, FirmwareUpgrader, ConnectionController, IDisposable
    {
        public DeviceType DeviceType => DeviceType.CyberelX51;

        public string ProductId => DeviceSettings.ProductId;

        public string Model => "Andromeda";

        /// <summary>
        /// With the enum's name this yields "Cyberel X51 CyberelX51".
        /// </summary>
        public string Description => string.Format("{0} {1}", "Cyberel X51", DeviceType);

        public bool IsPresent { get; set; }

        public bool IsInstalled { get; set; }

        #region GalraLixCapableDevice Members


        /// <summary>
        /// The interface takes a ref string but the inherited method takes out, so whatever the
        /// caller passed in is overwritten.
        /// </summary>
        bool PersistentDataReader.ReadModelFromBoard(ref string response)
        {
            return ReadModelFromBoard(out response);
        }

        bool PersistentDataReader.GetFirmwareVersion(ref int version)
        {
            return GetFirmwareVersion(out version);
        }

        bool PersistentDataReader.DefaultLigthsAreEqualTo(List<uint> data)
        {
            return DefaultLigthsAreEqualTo(data);
        }

        bool PersistentDataReader.CanReadLigthsColors()
        {
            return CanReadLigthsColors();
        }

        #endregion


        #region GalraLixCapableDevice Members


        bool PersistentDataWriter.WriteVisualization(DataID id, VisualizationData data)
        {
            return WriteVisualization(id, data);
        }

        bool PersistentDataWriter.ClearVisualization(DataID id)
        {
            return ClearVisualization(id);
        }


        bool PersistentDataWriter.SetDimligths(bool dimLigthsOnBattery, DimLigthsMode mode, int brightness)
        {
            return SetDimligths(dimLigthsOnBattery, mode, brightness);
        }


        #endregion

        #region GalraLixCapableDevice Members


        bool LightColorController.SetVisualization(VisualizationData data)
        {
            return SetVisualization(data);
        }

        #endregion

        #region GalraLixCapableDevice Members


        bool FirmwareUpgrader.WriteFirmware(bool verify)
        {
            return WriteFirmware(verify);
        }

        string FirmwareUpgrader.LatestFirmwareFile()
        {
            return LatestFirmwareFile();
        }

        /// <summary>
        /// An explicit implementation cannot be reached by simple name, so FirmwareFilesPath here
        /// is the inherited member and the property does not call itself.
        /// </summary>
        string FirmwareUpgrader.FirmwareFilesPath
        {
            get
            {
                return FirmwareFilesPath;
            }
            set
            {
                FirmwareFilesPath = value;
            }
        }

        #endregion

        #region ConnectionController Members


        bool ConnectionController.ForceConnection()
        {
            return ForceConnection();
        }

        void ConnectionController.EnteringIntoS3()
        {
            EnteringIntoS3();
        }

        void ConnectionController.ResumingFromS3()
        {
            ResumingFromS3();
        }

        DeviceStatus ConnectionController.Status
        {
            get { return Status; }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Only the base class's Dispose runs; this class adds no cleanup of its own.
        /// </summary>
        void IDisposable.Dispose()
        {
            base.Dispose();
        }

        #endregion

         /// <summary>
         /// Accepted without any device call.
         /// </summary>
         public bool WriteModel(string modelName)
        {
            return true;
        }
    }
}
