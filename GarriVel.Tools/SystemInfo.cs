using System;
using GarriVel.Tools.Classes;

namespace GarriVel.Tools
{
    /// <summary>
    /// The platform of this machine, from its model (WMI) and the bitness of the operating system.
    /// The Cyberel X51, whose lights the GalraLix service serves, is the SERVER platform.
    /// </summary>
    public static class SystemInfo
    {
        public static Platform Platform
        {
            get
            {
                string model = new WMIModelReader().Read().ToUpper();
                switch (model)
                {
                    case "CYBERELX51":
                        return Environment.Is64BitOperatingSystem ? Platform.SERVER_X64 : Platform.SERVER_X86;
                    case "M18X":
                        return new WMIModelReader().ReadRaw().ToUpper().Contains("R2") ? Platform.M18X_II_NVIDIA : Platform.M18X_I_NVIDIA;
                    case "AREA51":
                    case "AURORA":
                    case "AURORAR3":
                    case "AURORAR4":
                        return Platform.IX4_NVIDIA;
                    default:
                        return Platform.Desktop;
                }
            }
        }
    }
}
