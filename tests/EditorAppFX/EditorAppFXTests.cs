using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using LightFXConfigurator;
using LightFXConfigurator.Classes;
using LightFXConfigurator.Classes.Data;
using LightFXConfigurator.Classes.Factories;
using LightFXConfigurator.Classes.Registration;
using LightFXConfigurator.Classes.Serialization;
using Microsoft.Win32;
using Xunit;

namespace GalraLix.Tests.EditorAppFX
{
    /// <summary>
    /// The editor's (006) Games / Applications views beneath WPF. AppFXPresenterClass and
    /// AppFXConfigurationPresenterClass hold WPF controls in their fields, so Mono cannot load them: each test makes
    /// the library calls their methods make, in the same order (named in the comments).
    /// </summary>
    public class EditorAppFXTests : IDisposable
    {
        private const string TestKey = @"Software\EditorAppFXTests\AlarmX";
        private readonly string folder = Path.Combine(Path.GetTempPath(), "editorappfx-" + Guid.NewGuid().ToString("N"));
        private readonly IAppFXConfigurationReader reader = Factory.CreateNewAppFXConfigurationReader();

        public EditorAppFXTests()
        {
            Environment.SetEnvironmentVariable("GARRIVEL_APPFX_DIR", Path.Combine(folder, "registration"));
            Environment.SetEnvironmentVariable("GARRIVEL_APPFX_USER_DIR", Path.Combine(folder, "user"));
            Directory.CreateDirectory(Path.Combine(folder, "registration"));
            register(app("Racer.exe", LFX_ApplicationType.LFX_AT_Game), app("AlarmX.exe", LFX_ApplicationType.LFX_AppMultimedia),
                app("Player.exe", LFX_ApplicationType.FX_Application));
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("GARRIVEL_APPFX_DIR", null);
            Environment.SetEnvironmentVariable("GARRIVEL_APPFX_USER_DIR", null);
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\EditorAppFXTests", false);
            Directory.Delete(folder, true);
        }

        private static AppFXData app(string name, LFX_ApplicationType type)
        {
            var configuration = new AppFXConfiguration { Name = Path.GetFileNameWithoutExtension(name), RegistryKey = Registry.CurrentUser.Name,
                SubKey = TestKey, ValueName = "InstallPath", Executable = name };
            configuration.Categories.Add(new Category { ID = 0, Name = "Alarms" });
            configuration.Categories.Add(new Category { ID = 1, Name = "Timer" });
            configuration.Events.Add(newEvent(0, "Alarm rings", 0, 0xFFFF0000, 0xFF000000));
            configuration.Events.Add(newEvent(1, "Snooze", 0, 0xFFFFA500));
            configuration.Events.Add(newEvent(2, "Timer finished", 1, 0xFF0000FF));
            var text = new StringWriter();
            new XmlSerializer(typeof(AppFXConfiguration)).Serialize(text, configuration);
            return new AppFXData { Name = name, AppType = type, OriginalConfigFile = text.ToString() };
        }

        private static Event newEvent(int id, string name, int category, params uint[] colors)
        {
            var result = new Event { ID = id, Name = name, Category = category };
            foreach (uint value in colors)
                result.Colors.Add(new LightFXConfigurator.Classes.Data.Color { Value = value });
            return result;
        }

        private static void register(params AppFXData[] apps)
        {
            using (var stream = File.Create(AppFXsRegistrationFolderLocation.AppFXListFile))
                new XmlSerializer(typeof(List<AppFXData>)).Serialize(stream, apps.ToList());
        }

        /// <summary>AppFXPresenterClass.getUserConfigurationFilePath.</summary>
        private string userFile(string name)
        {
            StringBuilder path;
            return reader.GetUserConfigurationFilePath(name, out path, 255) == LFX_Result.LFX_Success ? path.ToString() : "";
        }

        /// <summary>AppFXPresenterClass.readAppFXConfiguration: selecting a row, and cancel (ReloadCurrentAppFX).</summary>
        private AppFXConfiguration select(string name) => new ConfigFileDeserializer().Deserialize(userFile(name));

        /// <summary>AppFXPresenterClass.SaveSelectedApp.</summary>
        private bool save(string name, AppFXConfiguration configuration) => new ConfigFileSerializer().Serialize(configuration, userFile(name));

        /// <summary>AppFXPresenterClass.ReloadCurrentAppFXFromOriginalFile (reset all events) with readOriginalConfigFileFromList.</summary>
        private static AppFXConfiguration original(string name)
        {
            AppFXData data = new ConfigFileListDeserializer().Deserialize(AppFXsRegistrationFolderLocation.AppFXListFile).Find(x => x.Name == name);
            return new ConfigFileDeserializer().Deserialize(data != null ? data.OriginalConfigFile : "");
        }

        private static uint[] colors(AppFXConfiguration configuration, int eventID) =>
            configuration.Events.First(x => x.ID == eventID).Colors.Select(x => x.Value).ToArray();

        [Fact]
        public void ShippedSample_IsOneRegisteredApplication()
        {
            Environment.SetEnvironmentVariable("GARRIVEL_APPFX_DIR", null);  // AppFX beside the programs
            IAppFXData sample = new AppFXDiscovery().Discover().Single();
            Assert.Equal("AlarmX.exe", sample.Name);
            Assert.Equal(LFX_ApplicationType.FX_Application, sample.AppType);
            AppFXConfiguration configuration = select(sample.Name);
            Assert.Equal("AlarmX", configuration.Name);
            Assert.NotEmpty(configuration.Image);
            Assert.Equal(new[] { "Alarms", "Timer" }, configuration.Categories.Select(x => x.Name));
            Assert.Equal(3, configuration.Events.Count);
            Assert.False(new AppFXValidatorClass().Exist(configuration));  // no AlarmX installed here: listed as missing
        }

        [Fact]
        public void GamesAndApplications_AreListedApart()
        {
            // AppFXPresenterClass: the constructor discovers, LoadApps/readDataOfType filter by type, ThereAreRegistered*.
            List<IAppFXData> fullList = new AppFXDiscovery().Discover().ToList();
            Assert.Equal(new[] { "Racer.exe" }, fullList.Where(x => x.AppType == LFX_ApplicationType.FX_Game).Select(x => x.Name));
            Assert.Equal(new[] { "AlarmX.exe", "Player.exe" }, fullList.Where(x => x.AppType == LFX_ApplicationType.FX_Application).Select(x => x.Name));

            File.Delete(AppFXsRegistrationFolderLocation.AppFXListFile);
            Assert.Empty(new AppFXDiscovery().Discover());  // nothing registered: both views hidden
        }

        [Fact]
        public void MissingApplication_IsFlagged_AndCanBeUnregistered()
        {
            var validator = new AppFXValidatorClass();
            AppFXConfiguration configuration = select("AlarmX.exe");
            Assert.False(validator.Exist(configuration));  // registry key absent

            string installed = Path.Combine(folder, "installed");
            Directory.CreateDirectory(installed);
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(TestKey))
                key.SetValue("InstallPath", installed);
            Assert.False(validator.Exist(configuration));  // key there, executable not
            File.WriteAllText(Path.Combine(installed, "AlarmX.exe"), "");
            Assert.True(validator.Exist(configuration));
            File.Delete(Path.Combine(installed, "AlarmX.exe"));
            Assert.False(validator.Exist(configuration));

            // AppFXPresenterClass.unregisterAppFX, after the user answers Yes.
            Assert.True(new AppFXUnregister().Unregister("AlarmX.exe"));
            Assert.Equal(new[] { "Racer.exe", "Player.exe" }, new AppFXDiscovery().Discover().Select(x => x.Name));
            Assert.False(new AppFXUnregister().Unregister("AlarmX.exe"));
            Assert.Equal("", userFile("AlarmX.exe"));  // saving it is no longer possible
        }

        [Fact]
        public void SelectedApplication_ShowsItsCategoriesAndEvents()
        {
            AppFXConfiguration configuration = select("AlarmX.exe");
            Assert.True(File.Exists(Path.Combine(folder, "user", "AlarmX.afx")));  // the user's copy of the original
            Assert.Equal(new[] { "Alarms", "Timer" }, configuration.Categories.Select(x => x.Name));
            Assert.Equal(new[] { "Alarm rings", "Snooze" }, configuration.Events.Where(x => x.Category == 0).Select(x => x.Name));
            Assert.Equal(new[] { 0xFFFF0000, 0xFF000000 }, colors(configuration, 0));

            StringBuilder path;
            Assert.Equal(LFX_Result.LFX_Failure, reader.GetUserConfigurationFilePath("Unknown.exe", out path, 255));
            Assert.Equal(LFX_Result.LFX_Error_BuffSize, reader.GetUserConfigurationFilePath("AlarmX.exe", out path, 10));
        }

        [Fact]
        public void EditedColours_AreSavedToTheUsersFile_AndCancelReloadsThem()
        {
            AppFXConfiguration configuration = select("AlarmX.exe");
            configuration.Events[0].Colors[1].Value = 0xFF00FF00;
            Assert.True(save("AlarmX.exe", configuration));
            configuration.Events[0].Colors[1].Value = 0xFF654321;  // not saved: cancel reads the user's file again

            Assert.Equal(new[] { 0xFFFF0000, 0xFF00FF00 }, colors(select("AlarmX.exe"), 0));
            Assert.Equal(new[] { 0xFFFF0000, 0xFF000000 }, colors(original("AlarmX.exe"), 0));  // the registration keeps the original
        }

        [Fact]
        public void ResetAllEvents_RestoresTheOriginalConfiguration()
        {
            AppFXConfiguration configuration = select("AlarmX.exe");
            configuration.Events[0].Colors[0].Value = 0xFF111111;
            configuration.Events[2].Colors[0].Value = 0xFF222222;
            save("AlarmX.exe", configuration);

            AppFXConfiguration reset = original("AlarmX.exe");
            Assert.Equal(new[] { 0xFFFF0000, 0xFF000000 }, colors(reset, 0));
            Assert.Equal(new[] { 0xFF0000FFu }, colors(reset, 2));
            Assert.True(save("AlarmX.exe", reset));  // then saved as the user's configuration
            Assert.Equal(new[] { 0xFF0000FFu }, colors(select("AlarmX.exe"), 2));
            Assert.Null(original("Unknown.exe"));
        }

        [Fact]
        public void RestoreOneEvent_RestoresItsColours()
        {
            AppFXConfiguration configuration = select("AlarmX.exe");
            configuration.Events[0].Colors[0].Value = 0xFF111111;
            configuration.Events[2].Colors[0].Value = 0xFF222222;
            save("AlarmX.exe", configuration);

            // AppFXPresenterClass.ReloadEventFromID, then AppFXConfigurationPresenterClass.RefreshColors copies them in.
            uint[] restored;
            uint keyPair;
            Assert.Equal(LFX_Result.LFX_Success, reader.GetConfigurationEvent("AlarmX.exe", 2, out restored, out keyPair, true));
            Assert.Equal(new[] { 0xFF0000FFu }, restored);
            Assert.Equal(1u, keyPair);
            Assert.Equal(LFX_Result.LFX_Success, reader.GetConfigurationEvent("AlarmX.exe", 2, out restored, out keyPair, false));
            Assert.Equal(new[] { 0xFF222222u }, restored);  // the user's configuration, as saved

            Assert.Equal(LFX_Result.LFX_Failure, reader.GetConfigurationEvent("AlarmX.exe", 9, out restored, out keyPair, true));
            Assert.Null(restored);  // RefreshColors(null) clears the detail view
        }
    }
}
