/*
 * Reads the machine model through the WMI Win32_ComputerSystem class and compares it, uppercased,
 * with one fixed model name; Program uses IsAndromeda to decide whether the service is installed.
 */
using System;
using System.Management;

namespace InstallServiceAndCOM
{
    public static class ModelVerifier
    {
        public static bool IsAndromeda
        {
            get
            {
                string model = new WMIModelReader().Read();
                return model.ToUpper() == "CYBERELX51";
            }
        }
    }

    public class WMIModelReader
    {
        public string Read()
        {
            string model = "";
            var wmiClass = new ManagementClass("Win32_ComputerSystem");
            foreach (ManagementObject computerSystem in wmiClass.GetInstances())
            {
                // Strips spaces, hyphens, R1 and R2, so "AB-1 R2" becomes "AB1"; the last instance
                // read wins.
                model = computerSystem["Model"].ToString().Replace(" ", "").Replace("-", "").Replace("R1", "").Replace("R2", "");
            }
            
            return model;
        }
    }
}
