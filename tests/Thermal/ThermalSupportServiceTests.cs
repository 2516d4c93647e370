using System;
using System.IO;
using System.Linq;
using GarriVel.MasterIOBoard.Communication;
using GarriVel.ThermalControls.Domain.Profiles;
using GarriVel.ThermalControls.Domain.Profiles.Classes;
using GarriVel.ThermalControls.Domain.Profiles.Classes.Enums;
using GarriVel.ThermalControls.Domain.Profiles.Classes.Factories;
using GarriVel.ThermalControls.SupportService.Classes;
using ThermalBoard;
using Xunit;

namespace GalraLix.Tests.Thermal
{
    /// <summary>
    /// Each test has its own profiles folder and board state, removed afterwards.
    /// </summary>
    public class ThermalSupportServiceTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "thermal-tests-" + Guid.NewGuid());

        public ThermalSupportServiceTests()
        {
            Environment.SetEnvironmentVariable("GARRIVEL_THERMAL_PROFILES", dir);
            Environment.SetEnvironmentVariable("GARRIVEL_THERMAL_BOARD", Path.Combine(dir, "board.txt"));
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("GARRIVEL_THERMAL_PROFILES", null);
            Environment.SetEnvironmentVariable("GARRIVEL_THERMAL_BOARD", null);
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Stores the default profile and a quiet one: fans by hand at 30 %, vents open.
        /// </summary>
        private Profile storeQuietProfile()
        {
            var repository = new ProfileRepositoryClass();
            repository.Init();
            repository.ReadProfilesFromDisk();
            Profile quiet = repository.NewProfile("Quiet");
            quiet.VentsOpen = true;
            quiet.GetFansWritable().ForEach(f => { f.FanSpeedSettings.FanSpeedMode = FanSpeedMode.Manual; f.FanSpeedSettings.Percentage = 30; });
            repository.SaveProfile();
            return quiet;
        }

        [Fact]
        public void ListingGivesEveryStoredProfileAsNewObjects()
        {
            Profile quiet = storeQuietProfile();

            var reader = new ThermalControlsSupportReaderServiceClass();
            var profiles = reader.GetAllThermalProfiles();
            reader.Dispose();

            Assert.Equal(new[] { "Default", "Quiet" }, profiles.Select(p => p.Name));
            Assert.Equal(quiet.Id, profiles[1].Id);
            Assert.All(profiles, p => Assert.IsType<ThermalProfileClass>(p));
        }

        [Fact]
        public void AnEmptyStoreListsTheDefaultProfileOnly()
        {
            var reader = new ThermalControlsSupportReaderServiceClass();
            var profiles = reader.GetAllThermalProfiles();
            Guid current = reader.GetActiveThermalProfile();
            reader.Dispose();

            Assert.Equal("Default", profiles.Single().Name);
            Assert.Equal(profiles[0].Id, current);
        }

        [Fact]
        public void SwitchingIsReadByANewReaderKeptOnDiskAndSentToTheBoard()
        {
            Guid quiet = storeQuietProfile().Id;
            var reader = new ThermalControlsSupportReaderServiceClass();
            Guid before = reader.GetActiveThermalProfile();
            var processor = new ThermalControlsSupportProcessorServiceClass();

            processor.SetThermalProfile(quiet);
            var newReader = new ThermalControlsSupportReaderServiceClass();
            Guid after = newReader.GetActiveThermalProfile();
            reader.Dispose();
            newReader.Dispose();
            processor.Dispose();

            Assert.NotEqual(quiet, before);
            Assert.Equal(quiet, after);
            var reloaded = new ProfileRepositoryClass();
            reloaded.ReadProfilesFromDisk();
            Assert.Equal(quiet, reloaded.CurrentProfile.Id);
            Assert.True(CoolingBoard.ReadManual((int)FanID.CPU_FAN));
            Assert.Equal(30, CoolingBoard.ReadDuty((int)FanID.GPU_FAN));
            Assert.Equal(100, CoolingBoard.ReadDuty((int)FanID.CPU_PUMP));
            Assert.True(CoolingBoard.ReadVents());
        }

        [Fact]
        public void SwitchingToAnUnknownIdChangesNothing()
        {
            storeQuietProfile();
            string stored = File.ReadAllText(Path.Combine(dir, "Profiles.xml"));
            var reader = new ThermalControlsSupportReaderServiceClass();
            Guid before = reader.GetActiveThermalProfile();
            var processor = new ThermalControlsSupportProcessorServiceClass();

            processor.SetThermalProfile(Guid.NewGuid());
            Guid after = reader.GetActiveThermalProfile();
            reader.Dispose();
            processor.Dispose();

            Assert.Equal(before, after);
            Assert.Equal(stored, File.ReadAllText(Path.Combine(dir, "Profiles.xml")));
            Assert.False(File.Exists(Path.Combine(dir, "board.txt")));
        }

        [Fact]
        public void OneCallersReleaseLeavesTheSharedRepositoryToTheOthers()
        {
            Guid quiet = storeQuietProfile().Id;
            var first = new ThermalControlsSupportReaderServiceClass();
            var second = new ThermalControlsSupportReaderServiceClass();
            var processor = new ThermalControlsSupportProcessorServiceClass();

            first.Dispose();
            processor.SetThermalProfile(quiet);
            Guid current = second.GetActiveThermalProfile();
            second.Dispose();
            processor.Dispose();

            Assert.Equal(quiet, current);
            Assert.Equal(30, CoolingBoard.ReadDuty((int)FanID.CPU_FAN));
        }

        [Fact]
        public void AProfileFitsTheBoardOnlyWhenItsFansAndSensorsAreInstalled()
        {
            Profile quiet = storeQuietProfile();
            var processor = new ProfileProcessorClass();
            bool fits = processor.Verified(quiet);
            quiet.Sensors.Add(SensorID.GPU2);
            bool withMissingSensor = processor.Verified(quiet);
            quiet.Sensors.Remove(SensorID.GPU2);
            quiet.Fans.Add(new GarriVel.ThermalControls.ModelResources.FanData { FanID = FanID.GPU2_FAN });

            Assert.True(fits);
            Assert.False(withMissingSensor);
            Assert.False(processor.Verified(quiet));
        }

        [Fact]
        public void WithoutADefaultProfileOneIsCreatedAndActiveWhenNoneIs()
        {
            File.WriteAllText(Path.Combine(Directory.CreateDirectory(dir).FullName, "Profiles.xml"),
                "<ThermalProfiles Active=\"00000000-0000-0000-0000-000000000001\"><Profile><Id>00000000-0000-0000-0000-000000000002</Id><Name>Games</Name></Profile></ThermalProfiles>");

            var repository = ProfileRepositoryFactory.ProfileRepositoryforController;
            repository.Release();

            Assert.Equal(new[] { "Games", "Default" }, repository.Profiles.Select(p => p.Name));
            Assert.Same(repository.Profiles[1], repository.ActiveProfile);
            Assert.Contains("Default", File.ReadAllText(Path.Combine(dir, "Profiles.xml")));
        }
    }
}
