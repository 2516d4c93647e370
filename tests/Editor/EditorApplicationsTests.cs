using System;
using System.IO;
using System.Linq;
using GarriVel.GalraLix.Editor.Classes;
using GarriVel.GalraLix.Tools;
using Xunit;

namespace GalraLix.Tests.Editor
{
    /// <summary>The application visualizations' pieces beneath the views: the program picker's list and the visualizations tree.</summary>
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
                Assert.All(forest, node => Assert.Equal(ApplictionTreeNodeType.Application, node.Type));
                Assert.Equal(Path.Combine(dir, "Games", "Space Game.lnk"), forest.Single(node => node.Name == "Space Game").FullPath);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void ApplicationVisualizationsFormTheThirdBranch()
        {
            var visualizations = new Visualizations
            {
                new Visualization(1, "Andromeda", VisualizationType.Type1, "", 1, "Andromeda"),
                new Visualization(2, "Game", VisualizationType.Application, "game.exe", 1, "Andromeda")
            };

            var tree = new VisualizationsTree(visualizations);

            Assert.Equal(3, tree.Branches.Count);
            Assert.Equal(BranchType.Native, tree.Branches[0].BranchType);
            Assert.Equal("Andromeda", tree.Branches[0].Visualizations.Single().Name);
            Assert.Empty(tree.Branches[1].Visualizations);
            Assert.Equal("Game", tree.Branches[2].Visualizations.Single().Name);
        }
    }
}
