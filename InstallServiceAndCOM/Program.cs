/*
 * Registers a set of .NET assemblies and a COM server, then optionally installs a Windows service,
 * as one install step driven by its command line. Main parses a support directory and a target
 * directory from the arguments and calls three steps in order: regasm and gacutil registration,
 * COM registration followed by registry values under HKEY_CLASSES_ROOT, and the service install.
 * Every external tool runs through runProcessAndWaitForExit, which waits for each one to exit, so
 * tools run strictly one after another. Both directories are put directly in front of file names,
 * so each must end with a backslash.
 */
using System;
using System.Linq;
using System.Diagnostics;
using System.Security.Principal;
using Microsoft.Win32;

namespace InstallServiceAndCOM
{
    class Program
    {
        /// <summary>
        /// Fixed .NET 4 regasm paths; the Framework64 copy writes the 64-bit registry view and is
        /// used only when the process itself is 64-bit.
        /// </summary>
        private const string REGASM32 = "C:\\Windows\\Microsoft.NET\\Framework\\v4.0.30319\\regasm.exe";
        private const string REGASM64 = "C:\\Windows\\Microsoft.NET\\Framework64\\v4.0.30319\\regasm.exe";

        /// <summary>
        /// Needs at least three '#'-separated parts; with fewer, dirs[2] throws
        /// IndexOutOfRangeException, the catch prints it, and nothing is installed. Text before the
        /// first '#' is ignored.
        /// </summary>
        static void Main(string[] args)
        {
            try
            {
                // Arguments are joined with single spaces and then split on '#', so a directory
                // path containing spaces survives even when the installer passes it as several
                // arguments. Example: "x# C:\Support\# C:\Target\" gives dirs[1] " C:\Support\"
                // and dirs[2] " C:\Target\".
                string inputParameters = args.Aggregate("", (current, st) => current + (" " + st));
                string[] dirs = inputParameters.Trim().Split('#');
                // Substring(1) drops the space that follows each '#' after joining; a part that
                // does not start with that space loses its first real character instead.
                string supportDir = dirs[1].Substring(1);
                string targetDir = dirs[2].Substring(1);

                // register LightFX
                registerLightFX(targetDir, supportDir);
                // register for COM
                registerCOM(targetDir, supportDir);
                // install GalraLixService
                installGalraLixService((IntPtr.Size == 8) ? "64" : "", targetDir);
            }
            catch (Exception ex)
            {
                // Only the argument parsing and the service install step can reach this handler,
                // because each child process already catches and prints its own exceptions.
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Registers the first assembly for COM with regasm, then installs each listed assembly
        /// into the global assembly cache with the gacutil found in supportDir, one process per
        /// assembly, in the order written; every assembly file is read from targetDir.
        /// </summary>
        static void registerLightFX(string targetDir, string supportDir)
        {
            string fileName = REGASM32;
            string arguments = string.Format("\"{0}LightFX.dll\"", targetDir);
            runProcessAndWaitForExit(fileName, arguments);

            // IntPtr.Size is 8 only in a 64-bit process, so a 32-bit run on 64-bit Windows
            // registers only through the 32-bit regasm.
            if (IntPtr.Size == 8)
            {
                fileName = REGASM64;
                arguments = string.Format("\"{0}LightFX.dll\"", targetDir);
                runProcessAndWaitForExit(fileName, arguments);
            }

            // Add dependencies to GAC
            fileName = string.Format("{0}gacutil.exe", supportDir);
            // The /f switch makes gacutil overwrite an assembly of the same version already in the
            // cache, so the installer can rerun safely. A failing gacutil step is not detected (one
            // that cannot start is only printed) and the steps after it still run.
            arguments = string.Format("/i \"{0}GalraLix.Communication.Core.dll\" /f", targetDir);
            runProcessAndWaitForExit(fileName, arguments);

            // Each block rebuilds the same gacutil path and changes only the assembly name in the
            // /i argument, so adding an assembly means copying one block.
            fileName = string.Format("{0}gacutil.exe", supportDir);
            arguments = string.Format("/i \"{0}GalraLix.Communication.dll\" /f", targetDir);
            runProcessAndWaitForExit(fileName, arguments);

            fileName = string.Format("{0}gacutil.exe", supportDir);
            arguments = string.Format("/i \"{0}GalraLix.Communication.PID0x511.dll\" /f", targetDir);
            runProcessAndWaitForExit(fileName, arguments);

            fileName = string.Format("{0}gacutil.exe", supportDir);
            arguments = string.Format("/i \"{0}GalraLix.Communication.PID0x512.dll\" /f", targetDir);
            runProcessAndWaitForExit(fileName, arguments);

            fileName = string.Format("{0}gacutil.exe", supportDir);
            arguments = string.Format("/i \"{0}GalraLix.Communication.PID0x513.dll\" /f", targetDir);
            runProcessAndWaitForExit(fileName, arguments);

            fileName = string.Format("{0}gacutil.exe", supportDir);
            arguments = string.Format("/i \"{0}GalraLix.Communication.PID0x514.dll\" /f", targetDir);
            runProcessAndWaitForExit(fileName, arguments);

            fileName = string.Format("{0}gacutil.exe", supportDir);
            arguments = string.Format("/i \"{0}GalraLix.Communication.PID0x515.dll\" /f", targetDir);
            runProcessAndWaitForExit(fileName, arguments);

            fileName = string.Format("{0}gacutil.exe", supportDir);
            arguments = string.Format("/i \"{0}GalraLix.Communication.PID0x516.dll\" /f", targetDir);
            runProcessAndWaitForExit(fileName, arguments);

            fileName = string.Format("{0}gacutil.exe", supportDir);
            arguments = string.Format("/i \"{0}GalraLix.Communication.PID0x518.dll\" /f", targetDir);
            runProcessAndWaitForExit(fileName, arguments);

            fileName = string.Format("{0}gacutil.exe", supportDir);
            arguments = string.Format("/i \"{0}GalraLix.Communication.PID0x520.dll\" /f", targetDir);
            runProcessAndWaitForExit(fileName, arguments);

            fileName = string.Format("{0}gacutil.exe", supportDir);
            arguments = string.Format("/i \"{0}GalraLix.Communication.PID0x521.dll\" /f", targetDir);
            runProcessAndWaitForExit(fileName, arguments);

            fileName = string.Format("{0}gacutil.exe", supportDir);
            arguments = string.Format("/i \"{0}GalraLix.Communication.PID0x522.dll\" /f", targetDir);
            runProcessAndWaitForExit(fileName, arguments);

            fileName = string.Format("{0}gacutil.exe", supportDir);
            arguments = string.Format("/i \"{0}GalraLix.Communication.XPS.dll\" /f", targetDir);
            runProcessAndWaitForExit(fileName, arguments);

            fileName = string.Format("{0}gacutil.exe", supportDir);
            arguments = string.Format("/i \"{0}GalraLix.Communication.Andromeda.dll\" /f", targetDir);
            runProcessAndWaitForExit(fileName, arguments);

            fileName = string.Format("{0}gacutil.exe", supportDir);
            arguments = string.Format("/i \"{0}GalraLix.DeviceDiscovery.dll\" /f", targetDir);
            runProcessAndWaitForExit(fileName, arguments);

            fileName = string.Format("{0}gacutil.exe", supportDir);
            arguments = string.Format("/i \"{0}CyberelGalraLixModelResources.dll\" /f", targetDir);
            runProcessAndWaitForExit(fileName, arguments);

            fileName = string.Format("{0}gacutil.exe", supportDir);
            arguments = string.Format("/i \"{0}CyberelGalraLixTools.dll\" /f", targetDir);
            runProcessAndWaitForExit(fileName, arguments);

            fileName = string.Format("{0}gacutil.exe", supportDir);
            arguments = string.Format("/i \"{0}LightFX.dll\" /f", targetDir);
            runProcessAndWaitForExit(fileName, arguments);

            fileName = string.Format("{0}gacutil.exe", supportDir);
            arguments = string.Format("/i \"{0}GarriVel.CommandCenter.RemotingService.dll\" /f", targetDir);
            runProcessAndWaitForExit(fileName, arguments);

            fileName = string.Format("{0}gacutil.exe", supportDir);
            arguments = string.Format("/i \"{0}GarriVel.CommandCenter.RemotingService.Domain.dll\" /f", targetDir);
            runProcessAndWaitForExit(fileName, arguments);

            fileName = string.Format("{0}gacutil.exe", supportDir);
            arguments = string.Format("/i \"{0}GarriVel.CommandCenter.Tools.dll\" /f", targetDir);
            runProcessAndWaitForExit(fileName, arguments);

            fileName = string.Format("{0}gacutil.exe", supportDir);
            arguments = string.Format("/i \"{0}GarriVel.Keypad.Domain.dll\" /f", targetDir);
            runProcessAndWaitForExit(fileName, arguments);

            fileName = string.Format("{0}gacutil.exe", supportDir);
            arguments = string.Format("/i \"{0}GarriVelTools.dll\" /f", targetDir);
            runProcessAndWaitForExit(fileName, arguments);

            fileName = string.Format("{0}gacutil.exe", supportDir);
            arguments = string.Format("/i \"{0}ICSharpCode.UAC.dll\" /f", targetDir);
            runProcessAndWaitForExit(fileName, arguments);

            fileName = string.Format("{0}gacutil.exe", supportDir);
            arguments = string.Format("/i \"{0}ThermalControls.Domain.dll\" /f", targetDir);
            runProcessAndWaitForExit(fileName, arguments);

            fileName = string.Format("{0}gacutil.exe", supportDir);
            arguments = string.Format("/i \"{0}GarriVel.MasterIOBoard.Communication.Core.dll\" /f", targetDir);
            runProcessAndWaitForExit(fileName, arguments);

            fileName = string.Format("{0}gacutil.exe", supportDir);
            arguments = string.Format("/i \"{0}GarriVel.MasterIOBoard.Communication.dll\" /f", targetDir);
            runProcessAndWaitForExit(fileName, arguments);

            fileName = string.Format("{0}gacutil.exe", supportDir);
            arguments = string.Format("/i \"{0}GarriVel.MasterIOBoard.Communication.PID0x513.dll\" /f", targetDir);
            runProcessAndWaitForExit(fileName, arguments);

            fileName = string.Format("{0}gacutil.exe", supportDir);
            arguments = string.Format("/i \"{0}GarriVel.MasterIOBoard.Communication.PID0x518.dll\" /f", targetDir);
            runProcessAndWaitForExit(fileName, arguments);
        }

        /// <summary>
        /// The tools must run before the registry writes: setRegistryValue never creates the key it
        /// opens, so a CLSID or AppID key that the tools did not create leaves its values
        /// unwritten.
        /// </summary>
        static void registerCOM(string targetDir, string supportDir)
        {
            // run dcomperm and regasm with some arguments
            runUtilsForRegistration(targetDir, supportDir);

            // set the registry settings
            setCOMRegistryValues(targetDir);
        }

        static void runUtilsForRegistration(string targetDir, string supportDir)
        {
            string fileName = REGASM32;
            // /tlb exports a type library from the assembly and registers it along with the
            // assembly's COM classes.
            string arguments =
                string.Format("/tlb:GalraLix.Communication.Andromeda.tlb \"{0}GalraLix.Communication.Andromeda.dll\"",
                              targetDir);
            runProcessAndWaitForExit(fileName, arguments);

            if (IntPtr.Size == 8)
            {
                // Repeats the registration with the 64-bit regasm so the 64-bit registry view also
                // carries the classes and type library.
                fileName = REGASM64;
                arguments =
                    string.Format("/tlb:GalraLix.Communication.Andromeda.tlb \"{0}GalraLix.Communication.Andromeda.dll\"",
                                  targetDir);
                runProcessAndWaitForExit(fileName, arguments);
            }
            
            // The AppID GUID passed to DComPerm is the same one that setCOMRegistryValues attaches
            // to the CLSID and writes values for, so the two must be changed together.
            fileName = string.Format("{0}DComPerm.exe", supportDir);
            arguments = "-aa {F7EF3689-2FC3-4946-BD70-BF684ED37308} set interactive permit";
            runProcessAndWaitForExit(fileName, arguments);

            if (IntPtr.Size == 8)
            {
                fileName = string.Format("{0}DComPerm64.exe", supportDir);
                arguments = "-aa {F7EF3689-2FC3-4946-BD70-BF684ED37308} set interactive permit";
                runProcessAndWaitForExit(fileName, arguments);
            }
        }

        /// <summary>
        /// Works through the process's own view of HKEY_CLASSES_ROOT, so a 32-bit process on 64-bit
        /// Windows writes the 32-bit view only. Each value is written only if its key already
        /// exists.
        /// </summary>
        static void setCOMRegistryValues(string targetDir)
        {
            setRegistryValue(@"CLSID\{0DBCA9B6-3003-4299-B78D-DD6800FE06E8}", "AppID",
                             "{F7EF3689-2FC3-4946-BD70-BF684ED37308}", RegistryValueKind.String);

            // Builds an indirect resource string of the form @path,-id; with targetDir C:\T\ it is
            // @C:\T\ followed by the assembly file name and ,-100.
            string location = string.Format("@{0}GalraLix.Communication.Andromeda.dll,-100", targetDir);
            setRegistryValue(@"CLSID\{0DBCA9B6-3003-4299-B78D-DD6800FE06E8}", "LocalizedString", location,
                             RegistryValueKind.String);
            // Uses the five-argument overload, which first creates the Elevation subkey under the
            // CLSID and then sets its Enabled DWORD to 1.
            setRegistryValue(@"CLSID\{0DBCA9B6-3003-4299-B78D-DD6800FE06E8}", "Elevation", "Enabled", 1,
                             RegistryValueKind.DWord);

            // A null value name writes the key's default value.
            setRegistryValue(@"AppID\{F7EF3689-2FC3-4946-BD70-BF684ED37308}", null,
                             "GalraLix.Communication.Andromeda", RegistryValueKind.String);
            setRegistryValue(@"AppID\{F7EF3689-2FC3-4946-BD70-BF684ED37308}", "DllSurrogate", "",
                             RegistryValueKind.String);

            // A key named after the assembly file points back to the same AppID GUID; like the
            // others, it is skipped if the key is absent.
            setRegistryValue(@"AppID\GalraLix.Communication.Andromeda.dll", "AppID",
                             "{F7EF3689-2FC3-4946-BD70-BF684ED37308}", RegistryValueKind.String);
        }
        
        /// <summary>
        /// Opens keyName writable under HKEY_CLASSES_ROOT and writes one value with an explicit
        /// kind. A missing key returns quietly with nothing written. Errors from OpenSubKey or
        /// SetValue, such as denied access, are not caught here and propagate to Main's catch, so
        /// the remaining steps, including the service install, do not run.
        /// </summary>
        static void setRegistryValue(string keyName, string valueName, object value, RegistryValueKind type)
        {
            RegistryKey key = Registry.ClassesRoot.OpenSubKey(keyName, true);
            if (key == null)
            {
                return;
            }
            key.SetValue(valueName, value, type);
            key.Close();
        }

        /// <summary>
        /// Makes sure subKey exists under keyName with CreateSubKey, closes both handles, then
        /// writes through the three-argument overload on the combined path; e.g. CLSID\{...} plus
        /// Elevation becomes CLSID\{...}\Elevation. The parent key itself must already exist.
        /// </summary>
        static void setRegistryValue(string keyName, string subKey, string valueName, object value, RegistryValueKind type)
        {
            RegistryKey key = Registry.ClassesRoot.OpenSubKey(keyName, true);
            if (key == null)
            {
                return;
            }
            key.CreateSubKey(subKey).Close();
            key.Close();
            setRegistryValue(string.Format(@"{0}\{1}", keyName, subKey), valueName, value, type);
        }

        /// <summary>
        /// Starts one tool with a hidden window and blocks until it exits, which keeps every
        /// install step in sequence. The command line is printed first, and any exception from
        /// starting or waiting, such as a missing executable, is printed and swallowed so the
        /// caller carries on to the next step.
        /// </summary>
        static void runProcessAndWaitForExit(string fileName, string arguments)
        {
            try
            {
                ProcessStartInfo processStartInfo = new ProcessStartInfo
                {
                    FileName = fileName,
                    Arguments = arguments,
                    CreateNoWindow = true,
                    WindowStyle = ProcessWindowStyle.Hidden
                };
                Console.WriteLine(string.Format("Running: {0} {1}", processStartInfo.FileName, processStartInfo.Arguments));
                Process process = new Process { StartInfo = processStartInfo };
                process.Start();
                process.WaitForExit();
                process.Dispose();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        static void installGalraLixService(string platform, string targetDir)
        {
            // Returns at once unless ModelVerifier.IsAndromeda is true; that check runs a new WMI
            // query each time it is read.
            if (ModelVerifier.IsAndromeda == false)
            {
                return;
            }
            // platform is "64" in a 64-bit process and empty otherwise, so the path picks the
            // Framework64 or Framework InstallUtil; e.g. "64" gives
            // C:\Windows\Microsoft.NET\Framework64\v4.0.30319\Installutil.exe.
            string fileName = string.Format("C:\\Windows\\Microsoft.NET\\Framework{0}\\v4.0.30319\\Installutil.exe", platform);
            string arguments = string.Format("\"{0}GalraLixWindowsService.exe\"", targetDir);
            runProcessAndWaitForExit(fileName, arguments);
            try
            {
                // The service name must match the one the executable installs under. Any exception
                // from Start, such as the service not existing or already running, is swallowed,
                // so the install finishes without reporting it. Start also returns without waiting
                // for the service to reach the running state.
                using (var serviceController = new System.ServiceProcess.ServiceController("GalraLixWindowsService"))
                {
                    serviceController.Start();
                }
            }
            catch {}
        }
    }
}
