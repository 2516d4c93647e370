using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace GarriVel.GalraLix.Tools
{
    /// <summary>One light of a zone group; LedID is the light's bit in the device's zone mask.</summary>
    public class Led
    {
        public int LedID { get; private set; }

        public Led(int ledID)
        {
            LedID = ledID;
        }
    }

    /// <summary>A named set of lights of a zone (the part of the model picture that selects the zone).</summary>
    public class ZoneGroup
    {
        public string Name { get; private set; }
        public List<Led> Leds { get; private set; }

        public ZoneGroup(string name, IEnumerable<Led> leds)
        {
            Name = name;
            Leds = leds.ToList();
        }
    }

    /// <summary>
    /// A lit area of a device model with its list of actions. What the user may do with it
    /// (allowed action types, add/remove/update, fixed status zone) comes from the model's data.
    /// </summary>
    public partial class Zone
    {
        public string Name { get; private set; }
        public bool Loop { get; set; }
        public ObservableCollection<Action> Actions { get; private set; }
        public List<ZoneGroup> Groups { get; private set; }

        /// <summary>A status zone (power, disk ...): kept lit in Go Dark unless IncludeFixedZonesInGoDark.</summary>
        public bool Fixed { get; set; }
        public bool IsColorAllowed { get; set; }
        public bool IsMorphAllowed { get; set; }
        public bool IsPulseAllowed { get; set; }
        public bool IsAddAllowed { get; set; }
        public bool IsRemoveAllowed { get; set; }
        public bool IsUpdateAllowed { get; set; }
        public bool ForceLoopIfActionsPresent { get; set; }

        public Action FirstAction
        {
            get { return Actions.Count == 0 ? null : Actions[0]; }
        }

        /// <summary>The device's zone mask: the LedIDs of every group or'ed together.</summary>
        public int LedMask
        {
            get { return Groups.SelectMany(group => group.Leds).Aggregate(0, (mask, led) => mask | led.LedID); }
        }

        public Zone(string name, IEnumerable<ZoneGroup> groups)
        {
            Name = name;
            Groups = groups.ToList();
            Actions = new ObservableCollection<Action>();
            IsColorAllowed = IsMorphAllowed = IsPulseAllowed = IsAddAllowed = IsRemoveAllowed = IsUpdateAllowed = true;
        }

        /// <summary>A copy with the same rules and groups and copies of the actions.</summary>
        public Zone Duplicate()
        {
            Zone zone = (Zone)MemberwiseClone();
            zone.Actions = new ObservableCollection<Action>(Actions.Select(action => action.Duplicate()));
            return zone;
        }
    }

    public delegate void ZonesDataModifiedEventHandler(bool value);

    /// <summary>The zones of one visualization; also found by name and by group name.</summary>
    public partial class Zones : ObservableCollection<Zone>
    {
        /// <summary>Raised by SetDataModified after the user changed a zone; the theme manager marks the theme modified.</summary>
        public event ZonesDataModifiedEventHandler DataModified;

        public Zone this[string name]
        {
            get { return this.FirstOrDefault(zone => zone.Name == name); }
        }

        public Zone GetZoneFromGroupName(string groupName)
        {
            return this.FirstOrDefault(zone => zone.Groups.Any(group => group.Name == groupName));
        }

        public void SetDataModified(bool value)
        {
            if (DataModified != null)
            {
                DataModified(value);
            }
        }

        public ZonesDataModifiedEventHandler GetDataModifiedHandler()
        {
            return SetDataModified;
        }
    }
}
