using System;
using System.IO;
using System.Linq;
using GarriVel.GalraLix.Editor.Classes;
using Xunit;

namespace GalraLix.Tests.Editor
{
    /// <summary>The program picker's list beneath the application visualizations' views.</summary>
    public class EditorApplicationsTests
    {
        [Fact]
        public void ProgramPickerListsStartMenuPrograms()
        {
            string dir = Path.Combine(Path.GetTempPath(), "startmenu-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "Games"));
            File.WriteAllText(Path.Combine(dir, "Games", "Space Game.lnk"), "");
            File.WriteAllText(Path.Combine(dir, "Editor.EXE"), "");
            File.WriteAllText(Path.Combine(dir, "readme.txt"), "");
            try
            {
                var forest = new ApplicationsForest();
                forest.PopulateForestFrom(dir);
                forest.PopulateForestFrom(dir);
                forest.PopulateForestFrom(Path.Combine(dir, "missing"));

                Assert.Equal(new[] { "Editor", "Space Game" }, forest.Select(node => node.Name).OrderBy(name => name));
                Assert.All(forest, node => Assert.Equal(ApplicationTreeNodeType.Application, node.Type));
                Assert.Equal(Path.Combine(dir, "Games", "Space Game.lnk"), forest.Single(node => node.Name == "Space Game").FullPath);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
