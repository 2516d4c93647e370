/*
 * Pairs a group name with the WPF labels acting as its hot spots.
 */
using System.Collections.Generic;
using System.Windows.Controls;

namespace GarriVel.GalraLix.Editor.Classes
{
    public class GroupHotSpotPair
    {
        public string GroupName { get; private set; }

        /// <summary>
        /// Returns the one list, so callers add and remove labels directly.
        /// </summary>
        public List<Label> HotSpots
        {
            get { return hotSpots; }
        }

        private readonly List<Label> hotSpots = new List<Label>();

        public GroupHotSpotPair(string groupName)
        {
            GroupName = groupName;
        }
    }
}
