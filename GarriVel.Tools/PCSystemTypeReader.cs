using System;
using GarriVel.Tools.Classes;

namespace GarriVel.Tools
{
    /// <summary>
    /// WMI Win32_ComputerSystem.PCSystemType: 1 desktop, 2 mobile, 0 unknown.
    /// </summary>
    public class PCSystemTypeReader
    {
        public ushort PCSystemType
        {
            get { return Convert.ToUInt16(WMIModelReader.ComputerSystemValue("PCSystemType", 0)); }
        }
    }
}
