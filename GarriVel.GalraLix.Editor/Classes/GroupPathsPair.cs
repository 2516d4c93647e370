/*
 * Pairs a group name with its WPF paths and a colour kept per group.
 */
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Shapes;

namespace GarriVel.GalraLix.Editor.Classes
{
    public class GroupPathsPair
    {
        public string GroupName { get; private set; }

        /// <summary>
        /// The list reference is readonly, so paths are added in place rather than by swapping
        /// lists.
        /// </summary>
        public List<Path> Paths
        {
            get { return paths; }
        }

        private readonly List<Path> paths = new List<Path>();
        /// <summary>
        /// Stays black until a caller sets BlackColorValue.
        /// </summary>
        private Color blackColorValue = Colors.Black;

        public Color BlackColorValue
        {
            get { return blackColorValue; }
            set { blackColorValue = value; }
        }

        public GroupPathsPair(string groupName)
        {
            GroupName = groupName;
        }
    }
}
