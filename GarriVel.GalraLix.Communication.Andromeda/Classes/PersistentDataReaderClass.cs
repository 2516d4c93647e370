/*
 * Reads board data through the lights API, adapting its out parameters to the reader interface's
 * ref parameters; comparing default lights and reading light colors are not supported and always
 * answer false.
 */
using System.Collections.Generic;
using GarriVel.MasterIOBoard.Communication;

namespace GarriVel.GalraLix.Communication.Andromeda.Classes
{
    public class PersistentDataReaderClass : PersistentDataReader
    {
        public LightsAPI API { get; set; }

        public bool ReadModelFromBoard(ref string response)
        {
            return API.ReadModel(out response);
        }

        public bool GetFirmwareVersion(ref int version)
        {
            return API.GetFirmwareVersion(out version);
        }

        public bool DefaultLigthsAreEqualTo(List<uint> data)
        {
            return false;
        }

        public bool CanReadLigthsColors()
        {
            return false;
        }
    }
}
