/*
 * Uninstalls a set of .NET components by running framework command-line tools one after another,
 * then deletes leftover COM registry keys. Main pulls a support directory and a target directory
 * out of the joined command line and passes them to three steps in a fixed order. InstallUtil
 * removes the Windows service. Next, gacutil removes assemblies from the global assembly cache and
 * regasm unregisters one COM DLL. Last, a second DLL is unregistered and its CLSID and AppID keys
 * are deleted under HKEY_CLASSES_ROOT. Every tool runs through one helper that waits for it to
 * exit and catches its own failures, so later steps still run when one fails.
 */
using System;
using System.Linq;
using System.Diagnostics;
using Microsoft.Win32;

namespace UninstallServiceAndCOM
{
    class Program
    {
        /// <summary>
        /// These are fixed paths to the .NET 4 regasm for 32-bit and 64-bit registration. The
        /// 64-bit one is used only when this process itself runs as 64-bit, which the code checks
        /// with IntPtr.Size.
        /// </summary>
        private const string REGASM32 = @"C:\Windows\Microsoft.NET\Framework\v4.0.30319\regasm.exe";
        private const string REGASM64 = @"C:\Windows\Microsoft.NET\Framework64\v4.0.30319\regasm.exe";
        static void Main(string[] args)
        {
            try
            {
                // Rejoins all arguments, each preceded by a space, so the split below works on the
                // whole command line rather than on single arguments.
                string resultant = args.Aggregate("", (current, st) => current + (" " + st));

                // fields[0] is whatever comes before the first '#' and is ignored, and
                // Substring(1) drops the first character after each '#'. For the single argument
                // #/C:\Sup\#/C:\Tgt\ the split gives "", "/C:\Sup\" and "/C:\Tgt\", so supportDir
                // is C:\Sup\ and targetDir is C:\Tgt\. A space that joined two arguments stays at
                // the end of the earlier field. Fewer than two '#' characters, or an empty field,
                // throws here, and the catch below prints the message before anything is
                // uninstalled.
                var fields = resultant.Trim().Split('#');
                string supportDir = fields[1].Substring(1);
                string targetDir = fields[2].Substring(1);

                // IntPtr.Size is 8 only in a 64-bit process, which selects the Framework64
                // InstallUtil. Otherwise the suffix is empty and the 32-bit Framework folder is
                // used.
                unregisterGalraLixService((IntPtr.Size == 8) ? "64" : "", targetDir);
                unregisterLightFX(targetDir, supportDir);
                unregisterCOM(targetDir);
            }
            catch (Exception ex)
            {
                // Only parsing errors and exceptions outside the tool runs reach this catch,
                // because each tool run catches its own.
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Both directories are joined to file names by plain concatenation, so each must end in a
        /// backslash. Each gacutil /u call names an assembly by simple name. Exit codes are
        /// ignored, so a name that is not in the cache does not stop the rest of the list.
        /// </summary>
        private static void unregisterLightFX(string targetDir, string supportDir)
        {
            var gacUtilFileName = string.Format("{0}gacutil.exe", supportDir);

            runProcessAndWaitForExit(gacUtilFileName, "/u GarriVel.MasterIOBoard.Communication.PID0x513");

            gacUtilFileName = string.Format("{0}gacutil.exe", supportDir);
            runProcessAndWaitForExit(gacUtilFileName, "/u GarriVel.MasterIOBoard.Communication.PID0x518");

            gacUtilFileName = supportDir + "gacutil.exe";
            runProcessAndWaitForExit(gacUtilFileName, "/u GarriVel.MasterIOBoard.Communication");

            gacUtilFileName = supportDir + "gacutil.exe";
            runProcessAndWaitForExit(gacUtilFileName, "/u GarriVel.MasterIOBoard.Communication.Core");

            gacUtilFileName = supportDir + "gacutil.exe";
            runProcessAndWaitForExit(gacUtilFileName, "/u ThermalControls.Domain");

            gacUtilFileName = supportDir + "gacutil.exe";
            runProcessAndWaitForExit(gacUtilFileName, "/u ICSharpCode.UAC");

            gacUtilFileName = string.Format("{0}gacutil.exe", supportDir);
            runProcessAndWaitForExit(gacUtilFileName, "/u GarriVelTools");

            gacUtilFileName = string.Format("{0}gacutil.exe", supportDir);
            runProcessAndWaitForExit(gacUtilFileName, "/u GarriVel.Keypad.Domain");

            gacUtilFileName = string.Format("{0}gacutil.exe", supportDir);
            runProcessAndWaitForExit(gacUtilFileName, "/u GarriVel.CommandCenter.Tools");

            gacUtilFileName = string.Format("{0}gacutil.exe", supportDir);
            runProcessAndWaitForExit(gacUtilFileName, "/u GarriVel.CommandCenter.RemotingService.Domain");

            gacUtilFileName = string.Format("{0}gacutil.exe", supportDir);
            runProcessAndWaitForExit(gacUtilFileName, "/u GarriVel.CommandCenter.RemotingService");

            gacUtilFileName = string.Format("{0}gacutil.exe", supportDir);
            runProcessAndWaitForExit(gacUtilFileName, "/u LightFX");

            gacUtilFileName = string.Format("{0}gacutil.exe", supportDir);
            runProcessAndWaitForExit(gacUtilFileName, "/u CyberelGalraLixTools");

            gacUtilFileName = string.Format("{0}gacutil.exe", supportDir);
            runProcessAndWaitForExit(gacUtilFileName, "/u CyberelGalraLixModelResources");

            gacUtilFileName = string.Format("{0}gacutil.exe", supportDir);
            runProcessAndWaitForExit(gacUtilFileName, "/u GalraLix.DeviceDiscovery");

            gacUtilFileName = string.Format("{0}gacutil.exe", supportDir);
            runProcessAndWaitForExit(gacUtilFileName, "/u GalraLix.Communication.Andromeda");

            gacUtilFileName = string.Format("{0}gacutil.exe", supportDir);
            runProcessAndWaitForExit(gacUtilFileName, "/u GalraLix.Communication.XPS");

            gacUtilFileName = string.Format("{0}gacutil.exe", supportDir);
            runProcessAndWaitForExit(gacUtilFileName, "/u GalraLix.Communication.PID0x522");

            gacUtilFileName = string.Format("{0}gacutil.exe", supportDir);
            runProcessAndWaitForExit(gacUtilFileName, "/u GalraLix.Communication.PID0x521");

            gacUtilFileName = string.Format("{0}gacutil.exe", supportDir);
            runProcessAndWaitForExit(gacUtilFileName, "/u GalraLix.Communication.PID0x520");

            gacUtilFileName = string.Format("{0}gacutil.exe", supportDir);
            runProcessAndWaitForExit(gacUtilFileName, "/u GalraLix.Communication.PID0x518");

            gacUtilFileName = string.Format("{0}gacutil.exe", supportDir);
            runProcessAndWaitForExit(gacUtilFileName, "/u GalraLix.Communication.PID0x516");

            gacUtilFileName = string.Format("{0}gacutil.exe", supportDir);
            runProcessAndWaitForExit(gacUtilFileName, "/u GalraLix.Communication.PID0x515");

            gacUtilFileName = string.Format("{0}gacutil.exe", supportDir);
            runProcessAndWaitForExit(gacUtilFileName, "/u GalraLix.Communication.PID0x514");

            gacUtilFileName = string.Format("{0}gacutil.exe", supportDir);
            runProcessAndWaitForExit(gacUtilFileName, "/u GalraLix.Communication.PID0x513");

            gacUtilFileName = string.Format("{0}gacutil.exe", supportDir);
            runProcessAndWaitForExit(gacUtilFileName, "/u GalraLix.Communication.PID0x512");

            gacUtilFileName = string.Format("{0}gacutil.exe", supportDir);
            runProcessAndWaitForExit(gacUtilFileName, "/u GalraLix.Communication.PID0x511");

            gacUtilFileName = string.Format("{0}gacutil.exe", supportDir);
            runProcessAndWaitForExit(gacUtilFileName, "/u GalraLix.Communication");

            gacUtilFileName = string.Format("{0}gacutil.exe", supportDir);
            runProcessAndWaitForExit(gacUtilFileName, "/u GalraLix.Communication.Core");

            //COM Interface
            var fileName = REGASM32;
            // The DLL path is quoted so that a target directory containing spaces stays a single
            // argument to regasm.
            var argumentString = string.Format(@"/unregister ""{0}LightFX.dll""", targetDir);
            runProcessAndWaitForExit(fileName, argumentString);

            // A 64-bit process also runs the Framework64 regasm, which removes the registration
            // from the 64-bit registry view as well. A 32-bit process runs only the first call.
            if (IntPtr.Size == 8)
            {
                fileName = REGASM64;
                argumentString = string.Format(@"/unregister ""{0}LightFX.dll""", targetDir);
                runProcessAndWaitForExit(fileName, argumentString);
            }
        }

        /// <summary>
        /// Runs regasm /unregister first and deletes the fixed keys after it, so anything still
        /// left under those CLSID and AppID paths is removed too.
        /// </summary>
        private static void unregisterCOM(string targetDir)
        {
            runUtilsUnregistration(targetDir);
            deleteCOMRegistryValues();
        }

        private static void unregisterGalraLixService(string platform, string targetDir)
        {
            // platform is "64" or empty, which picks the Framework64 or Framework folder of the
            // .NET 4 InstallUtil. /u uninstalls the installers contained in the service executable
            // in targetDir.
            var fileName = string.Format(@"C:\Windows\Microsoft.NET\Framework{0}\v4.0.30319\Installutil.exe", platform);
            var argumentString = string.Format(@"/u ""{0}GalraLixWindowsService.exe""", targetDir);
            runProcessAndWaitForExit(fileName, argumentString);
        }

        private static void runUtilsUnregistration(string targetDir)
        {
            var fileName = REGASM32;
            var argumentString = string.Format(@"/unregister ""{0}GalraLix.Communication.Andromeda.dll""", targetDir);
            runProcessAndWaitForExit(fileName, argumentString);

            // Same 32-bit then 64-bit pattern as the other DLL: the Framework64 regasm runs only
            // in a 64-bit process.
            if (IntPtr.Size == 8)
            {
                fileName = REGASM64;
                argumentString = string.Format(@"/unregister ""{0}GalraLix.Communication.Andromeda.dll""", targetDir);
                runProcessAndWaitForExit(fileName, argumentString);
            }
        }

        private static void deleteCOMRegistryValues()
        {
            // The paths are relative to HKEY_CLASSES_ROOT, so they cover one CLSID entry and two
            // AppID entries, one keyed by GUID and one by DLL file name.
            deleteSubKey(@"CLSID\{0DBCA9B6-3003-4299-B78D-DD6800FE06E8}");
            deleteSubKey(@"AppID\{F7EF3689-2FC3-4946-BD70-BF684ED37308}");
            deleteSubKey(@"AppID\GalraLix.Communication.Andromeda.dll");
        }

        /// <summary>
        /// DeleteSubKeyTree throws when the key is absent or access is denied. The empty catch
        /// ignores both, so a second run, or a machine that never had the keys, finishes without
        /// error output.
        /// </summary>
        private static void deleteSubKey(string key)
        {
            try
            {
                Registry.ClassesRoot.DeleteSubKeyTree(key);
            }
            catch { }
        }

        /// <summary>
        /// Runs a tool hidden and blocks until it exits, so each step finishes before the next
        /// starts; the exit code is not read and any start failure, such as a missing executable,
        /// is printed after the command line and the uninstall goes on.
        /// </summary>
        private static void runProcessAndWaitForExit(string fileName, string arguments)
        {
            try
            {

                // Output is neither redirected nor read. The command line printed next is the only
                // record of what ran.
                var startInfo = new ProcessStartInfo
                                    {
                                        FileName = fileName,
                                        Arguments = arguments,
                                        CreateNoWindow = true,
                                        WindowStyle = ProcessWindowStyle.Hidden
                                    };

                Console.WriteLine(string.Format("Running: {0} {1}", startInfo.FileName, startInfo.Arguments));

                var process = new Process { StartInfo = startInfo };
                process.Start();
                // The wait has no timeout, so a tool that never exits holds the uninstaller at
                // this step.
                process.WaitForExit();
                process.Dispose();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
    }
}
