/*
 * Looks up hot-spot groups by name ignoring case; the first match wins, and an unknown name yields
 * null.
 */
using System.Collections.Generic;
using System.Linq;
using GarriVel.GalraLix.Editor.Classes;

namespace GarriVel.GalraLix.Editor.Classes.Collections
{
    public class GroupHotSpotsCollection : List<GroupHotSpotPair>
    {        
        public GroupHotSpotPair this[string name]
        {
            get { return this.FirstOrDefault(group => group.GroupName.ToLower() == name.ToLower()); }
        }
    }
}
