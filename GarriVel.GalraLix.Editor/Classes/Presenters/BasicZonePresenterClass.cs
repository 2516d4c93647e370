/*
 * Wraps a ZoneControl for the basic view. It hands zone data to the control, applies colors and
 * action-type changes to the selected zones, and re-raises the control's selection, color and
 * select-all events. The Zones object given to InitData is kept, so changes made through the
 * presenter call its SetDataModified(false). That call is skipped after Clear or before InitData.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using GarriVel.GalraLix.Editor.Controls;
using GarriVel.GalraLix.Tools;

namespace GarriVel.GalraLix.Editor.Classes.Presenters
{
    public class BasicZonePresenterClass : BasicZonePresenter
    {
        private readonly ZoneControl control;
        private Zones zones;

        public event MultipleSelectedZoneChangedEventHandler SelectedZoneChanged;
        public event PPSColorsChangedEventHandler PPSColorsChanged;
        public event Action<bool> AllZonesSelectedValueChanged;

        public BasicZonePresenterClass(ZoneControl zoneControl)
        {
            control = zoneControl;
            control.SelectedZoneChanged += selectedZoneChanged;
            control.PPSColorsChanged += ppsColorsChanged;
            control.AllZonesSelectedValueChanged += allZonesSelectedValueChanged;
        }

        public void Clear()
        {
            // Both the field and the control are reset, so later color or action changes no longer
            // mark the old zones.
            zones = null;
            control.InitData(null);
        }

        public void InitData(Zones newZones)
        {
            zones = newZones;
            control.InitData(zones);
        }

        public void SetColorToSelectedZones(Color primaryColor, Color secondaryColor)
        {
            // Colors reach the control even when no zones are loaded; only the SetDataModified
            // call is skipped then.
            control.SetColorToSelectedZones(primaryColor, secondaryColor);
            if (zones == null)
                return;
            zones.SetDataModified(false);
        }

        public List<string> GetSelectedZones()
        {
            return control.GetSelectedZones();
        }

        public void SelectZone(Zone zone)
        {
            control.SelectZone(zone);
        }

        public void FirstActionTypeChangedInSelectedZones(ActionEnum newActionType)
        {
            // Unlike a color change, an action-type change with no zones loaded returns before
            // touching the control.
            if (zones == null)
                return;
            control.FirstActionTypeChangedInSelectedZones(newActionType);
            zones.SetDataModified(false);
        }

        public void SelectAllZones()
        {
            control.SelectAllZones();
        }

        public void UnselectAllZones()
        {
            control.UnselectAllZones();
        }

        #region control events
        /// <summary>
        /// The list of selected zone names is passed on unchanged, and only when a subscriber
        /// exists.
        /// </summary>
        private void selectedZoneChanged(List<string> zoneNames)
        {
            if(SelectedZoneChanged != null)
                SelectedZoneChanged(zoneNames);
        }

        /// <summary>
        /// Both colors from the control are passed on in the same order.
        /// </summary>
        private void ppsColorsChanged(Color color1, Color color2)
        {
            if(PPSColorsChanged != null)
                PPSColorsChanged(color1, color2);
        }

        /// <summary>
        /// The control's select-all value is re-raised as is.
        /// </summary>
        private void allZonesSelectedValueChanged(bool allZonesSelected)
        {
            if (AllZonesSelectedValueChanged != null)
                AllZonesSelectedValueChanged(allZonesSelected);
        }
        #endregion
    }
}
