/*
 * Gives mask groups and path groups the same case-insensitive name lookup, returning the first
 * matching group or null.
 */
using System.Collections.Generic;
using System.Linq;
using GarriVel.GalraLix.Editor.Classes;

namespace GarriVel.GalraLix.Editor.Classes.Collections
{
    public class GroupMasksCollection : List<GroupMaskPair>
    {
        public GroupMaskPair this[string name]
        {
            // A null name throws, since ToLower is called on it.
            get { return this.FirstOrDefault(group => group.GroupName.ToLower() == name.ToLower()); }
        }
    }

    public class GroupPathsCollection : List<GroupPathsPair> {
        public GroupPathsPair this[string name] {
            get { return this.FirstOrDefault(group => group.GroupName.ToLower() == name.ToLower()); }
        }
    }    
}
