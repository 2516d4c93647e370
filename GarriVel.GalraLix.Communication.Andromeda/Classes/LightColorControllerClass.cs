/*
 * Sends each command of a visualization through the API; the non-short-circuit & sends every
 * command even after a failure, and the result is true only if all succeeded or the list is empty.
 */
using System.Linq;
using GarriVel.MasterIOBoard.Communication;
namespace GarriVel.GalraLix.Communication.Andromeda.Classes
{
    public class LightColorControllerClass : LightColorController
    {
        public LightsAPI API { get; set; }

        public bool SetVisualization(VisualizationData data)
        {
            return data.Commands.Aggregate(true,
                                           (current, cmd) =>
                                           current & API.SendCommand(cmd));
        }
    }
}
