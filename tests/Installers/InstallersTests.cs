using System;
using System.IO;
using System.Reflection;
using Microsoft.Win32;
using Xunit;

namespace GalraLix.Tests.Installers
{
    public class InstallersTests
    {
        private const string Clsid = @"CLSID\{0DBCA9B6-3003-4299-B78D-DD6800FE06E8}";
        private const string AppId = @"AppID\{F7EF3689-2FC3-4946-BD70-BF684ED37308}";

        private static string RunMain(Type program, params string[] args)
        {
            var output = new StringWriter();
            var previous = Console.Out;
            Console.SetOut(output);
            try
            {
                program.GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)
                       .Invoke(null, new object[] { args });
            }
            finally
            {
                Console.SetOut(previous);
            }
            return output.ToString();
        }

        // The form both programs parse: "<anything># <supportDir># <targetDir>".
        private static readonly string[] Dirs = { "x#", "/opt/support/#", "/opt/target/" };

        private static Type programOf(string assembly, string type)
        {
            return Assembly.Load(assembly).GetType(type, true);
        }

        [Fact]
        public void CleanRegistryRemovesPresentKeysAndSkipsMissingOnes()
        {
            Registry.ClassesRoot.CreateSubKey(@"LightFX.LightFXController\CLSID").Close();
            Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Classes\CLSID\{B17D73E3-0895-488F-9380-BDC8F82F2E25}\Sub").Close();
            Registry.ClassesRoot.DeleteSubKeyTree(@"CLSID\{8B082B18-A6E1-4298-930A-0FCAE616D1AA}", false);

            string output = RunMain(programOf("CleanRegistryForGalraLixAPI", "CleanRegistryForGalraLixAPI.Program"));

            Assert.Equal("", output);
            Assert.Null(Registry.ClassesRoot.OpenSubKey("LightFX.LightFXController"));
            Assert.Null(Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Classes\CLSID\{B17D73E3-0895-488F-9380-BDC8F82F2E25}"));
        }

        [Fact]
        public void InstallWritesComValuesOnlyWhereTheClassKeyExistsAndUninstallRemovesThem()
        {
            var install = programOf("InstallServiceAndCOM", "InstallServiceAndCOM.Program");
            var uninstall = programOf("UninstallServiceAndCOM", "UninstallServiceAndCOM.Program");
            Registry.ClassesRoot.DeleteSubKeyTree(Clsid, false);
            Registry.ClassesRoot.DeleteSubKeyTree(AppId, false);

            string output = RunMain(install, Dirs);
            Assert.Contains("Running: ", output);
            // a tool that is not there is reported, and the steps go on
            string notFound = new System.ComponentModel.Win32Exception(2).Message;
            Assert.Contains(notFound, output);
            Assert.Null(Registry.ClassesRoot.OpenSubKey(Clsid));

            Registry.ClassesRoot.CreateSubKey(Clsid).Close();
            Registry.ClassesRoot.CreateSubKey(AppId).Close();
            RunMain(install, Dirs);
            using (var key = Registry.ClassesRoot.OpenSubKey(Clsid))
            {
                Assert.Equal("{F7EF3689-2FC3-4946-BD70-BF684ED37308}", key.GetValue("AppID"));
                Assert.Equal("@/opt/target/GalraLix.Communication.Andromeda.dll,-100", key.GetValue("LocalizedString"));
            }
            using (var key = Registry.ClassesRoot.OpenSubKey(AppId))
                Assert.Equal("GalraLix.Communication.Andromeda", key.GetValue(null));

            output = RunMain(uninstall, Dirs);
            Assert.Contains("Running: ", output);
            Assert.Contains(notFound, output);
            Assert.Null(Registry.ClassesRoot.OpenSubKey(Clsid));
            Assert.Null(Registry.ClassesRoot.OpenSubKey(AppId));
        }

        [Fact]
        public void InstallTriesTheServiceOnlyOnTheCyberelX51()
        {
            var install = programOf("InstallServiceAndCOM", "InstallServiceAndCOM.Program");
            using (TestEnvironment.Machine("CyberelX51"))
                Assert.Contains("Installutil.exe \"/opt/target/GalraLixWindowsService.exe\"", RunMain(install, Dirs));
            using (TestEnvironment.Machine(null))
                Assert.DoesNotContain("GalraLixWindowsService.exe", RunMain(install, Dirs));
        }

        [Fact]
        public void InstallWithoutTwoDirectoriesPrintsTheErrorAndRunsNothing()
        {
            string output = RunMain(programOf("InstallServiceAndCOM", "InstallServiceAndCOM.Program"), "x");
            Assert.DoesNotContain("Running:", output);
            Assert.NotEqual("", output.Trim());
        }
    }
}
