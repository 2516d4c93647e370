/*
 * Answers firmware upgrading with fixed results: WriteFirmware always reports failure, no latest
 * file is ever found, and the files path is only stored.
 */
using GarriVel.MasterIOBoard.Communication;

namespace GarriVel.GalraLix.Communication.Andromeda.Classes
{
    public class FirmwareUpgraderClass : FirmwareUpgrader
    {
        public string FirmwareFilesPath { get; set; }

        public bool WriteFirmware(bool verify)
        {
            return false;
        }

        public string LatestFirmwareFile()
        {
            return string.Empty;
        }
    }
}
