using System;
using System.Management;

namespace GarriVel.Tools
{
    /// <summary>
    /// WMI Win32_ComputerSystem.PCSystemType: 1 desktop, 2 mobile, 0 unknown.
    /// </summary>
    public class PCSystemTypeReader
    {
        public ushort PCSystemType
        {
            get
            {
                ushort type = 0;
                var wmiClass = new ManagementClass("Win32_ComputerSystem");
                foreach (ManagementObject objMO in wmiClass.GetInstances())
                {
                    type = Convert.ToUInt16(objMO["PCSystemType"]);
                }
                return type;
            }
        }
    }
}
