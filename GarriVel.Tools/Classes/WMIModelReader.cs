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
            return ComputerSystemValue("Model", "").ToString();
        }

        /// <summary>
        /// A property of the last Win32_ComputerSystem instance; noInstance when WMI lists none.
        /// </summary>
        internal static object ComputerSystemValue(string property, object noInstance)
        {
            object value = noInstance;
            var wmiClass = new ManagementClass("Win32_ComputerSystem");
            foreach (ManagementObject objMO in wmiClass.GetInstances())
            {
                value = objMO[property];
            }
            return value;
        }
    }
}
