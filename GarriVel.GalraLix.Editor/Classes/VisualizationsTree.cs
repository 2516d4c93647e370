using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GarriVel.GalraLix.Editor.Properties;
using GarriVel.GalraLix.Tools;

namespace GarriVel.GalraLix.Editor.Classes
{
    /// <summary>
    /// One branch of the visualizations tree and the visualizations under it.
    /// </summary>
    public class BranchItem
    {
        public string Name { get; private set; }
        public BranchType BranchType { get; private set; }
        public ObservableCollection<Visualization> Visualizations { get; private set; }

        public BranchItem(string name, BranchType branchType, IEnumerable<Visualization> visualizations)
        {
            Name = name;
            BranchType = branchType;
            Visualizations = new ObservableCollection<Visualization>(visualizations);
        }
    }

    /// <summary>
    /// The visualizations of one model in three branches: 0 the model's own (Type1), 1 the custom
    /// branch, empty since Custom is the same type as Application, kept so that 2 stays the
    /// application branch (where added applications go), each visualization listed once.
    /// </summary>
    public class VisualizationsTree
    {
        public List<BranchItem> Branches { get; private set; }

        public VisualizationsTree(Visualizations visualizations)
        {
            IEnumerable<Visualization> all = visualizations ?? Enumerable.Empty<Visualization>();
            Branches = new List<BranchItem>
            {
                new BranchItem(ApplicationSettings.ProductName.ToUpper(), BranchType.Native, all.Where(v => v.Type == VisualizationType.Type1)),
                new BranchItem("CUSTOM", BranchType.None, Enumerable.Empty<Visualization>()),
                new BranchItem(Resources.Applications.ToUpper(), BranchType.None, all.Where(v => v.Type == VisualizationType.Application))
            };
        }
    }
}
