using System.Management;

namespace GarriVel.Tools.Classes
{
    /// <summary>
    /// The machine's model from WMI Win32_ComputerSystem, without spaces, hyphens and the R1/R2 revision tags.
    /// </summary>
    public class WMIModelReader
    {
        public string Read()
        {
            return ReadRaw().Replace(" ", "").Replace("-", "").Replace("R1", "").Replace("R2", "");
        }

        public string ReadRaw()
        {
            string model = "";
            var wmiClass = new ManagementClass("Win32_ComputerSystem");
            foreach (ManagementObject objMO in wmiClass.GetInstances())
            {
                model = objMO["Model"].ToString();
            }
            return model;
        }
    }
}
