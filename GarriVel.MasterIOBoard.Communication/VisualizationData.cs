using System;
using System.Collections.Generic;

namespace GarriVel.MasterIOBoard.Communication
{
    /// <summary>
    /// Board commands that together make one visualization.
    /// </summary>
    [Serializable]
    public class VisualizationData
    {
        public List<byte[]> Commands { get; set; } = new List<byte[]>();
    }
}
