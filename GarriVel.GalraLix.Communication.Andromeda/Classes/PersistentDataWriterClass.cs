/*
 * Stores a visualization as a power-state write: WriteStart selects the state, every command is
 * sent, and WriteFinished returns the API to live colors.
 */
using System.Linq;
using GarriVel.MasterIOBoard.Communication;

namespace GarriVel.GalraLix.Communication.Andromeda.Classes
{
    public class PersistentDataWriterClass : PersistentDataWriter
    {
        public LightsAPI API { get; set; }
        
        public bool WriteModel(string modelName)
        {
            return true;
        }

        public bool WriteVisualization(DataID id, VisualizationData data)
        {
            if (!API.WriteStart(id)) return false;

            // The & operator sends every command even after one fails.
            bool commandResult = data.Commands.Aggregate(true,
                                                         (current, cmd) =>
                                                         current &
                                                         API.SendCommand(cmd));
            // The && runs WriteFinished only when all commands succeeded; an empty command list
            // counts as success.
            return commandResult && API.WriteFinished();
        }

        public bool ClearVisualization(DataID id)
        {
            return API.ClearVisualization(id);
        }

        /// <summary>
        /// Dimming is accepted without any device call.
        /// </summary>
        public bool SetDimligths(bool dimligthsonbattery, DimLigthsMode mode, int brightness)
        {
            return true;
        }
    }
}
