/*
 * Pairs a group name with the WPF elements used as its masks.
 */
using System.Collections.Generic;
using System.Windows;

namespace GarriVel.GalraLix.Editor.Classes
{
    public class GroupMaskPair
    {
        public string GroupName { get; private set; }

        /// <summary>
        /// The list reference is fixed, so callers fill it in place.
        /// </summary>
        public List<FrameworkElement> Masks
        {
            get { return masks; }
        }

        private readonly List<FrameworkElement> masks = new List<FrameworkElement>();

        public GroupMaskPair(string groupName)
        {
            GroupName = groupName;
        }
    }
}
