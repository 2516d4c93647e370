/*
 * Adapts a ZonesActionsControl to the ZoneActionsPresenter interface so callers work with the
 * presenter instead of the control. Permission switches, the action picker and commands such as
 * selecting a zone, loading data and adding or deleting actions are passed straight to the
 * control. The control's four events are subscribed once in the constructor and re-raised
 * unchanged, so subscribers see the control's notifications without referencing it. The presenter
 * keeps no state of its own beyond the control reference, so every read, such as SelectedZone,
 * comes from the control at call time.
 */
using System;
using System.Windows.Media;
using GarriVel.GalraLix.Editor.Controls;
using GarriVel.GalraLix.Tools;

namespace GarriVel.GalraLix.Editor.Classes.Presenters
{
    public class ZoneActionsPresenterClass : ZoneActionsPresenter
    {
        private readonly ZonesActionsControl control;

        /// <summary>
        /// Write-only switches; the control, not the presenter, applies them to decide what the
        /// user may edit.
        /// </summary>
        public bool AllowChangeLoop
        {
            set
            {
                control.AllowChangeLoop = value;
            }
        }

        public bool AllowAddActions
        {
            set
            {
                control.AllowAddActions = value;
            }
        }

        public bool AllowDeleteActions
        {
            set
            {
                control.AllowDeleteActions = value;
            }
        }

        public bool AllowChangeActions
        {
            set
            {
                control.AllowChangeActions = value;
            }
        }

        /// <summary>
        /// Read from the control on every call; no copy is cached here.
        /// </summary>
        public Zone SelectedZone
        {
            get
            {
                return control.SelectedZone;
            }
        }

        public ActionColorPickerControl ActionControl
        {
            set
            {
                control.ActionControl = value;
            }
        }

        public event Action<string> SelectedZoneChanged;
        public event ZoneColorChangedEventHandler ZoneColorChanged;
        public event PPSColorsChangedEventHandler PPSColorsChanged;
        public event EnabledStateChangeRequestedEventHandler EnabledStateChangeRequested;

        /// <summary>
        /// The control must be non-null and is used for the presenter's whole life; each of its
        /// events is forwarded by one of the private handlers below.
        /// </summary>
        public ZoneActionsPresenterClass(ZonesActionsControl control)
        {
            this.control = control;
            this.control.SelectedZoneChanged += selectedZoneChanged;
            this.control.ZoneColorChanged += zoneColorChanged;
            this.control.PPSColorsChanged += ppsColorsChanged;
            this.control.EnabledStateChangeRequested += enabledStateChangeRequested;
        }

        public void SelectZone(Zone zone)
        {
            control.SelectZone(zone);
        }

        public void ClearData()
        {
            control.ClearData();
        }

        public void InitData(Zones zones, int themeTempo)
        {
            control.InitData(zones, themeTempo);
        }

        public void AddActions()
        {
            control.AddAction();
        }

        /// <summary>
        /// showMsg is handed unchanged to DeleteAction, which decides whether a message is shown.
        /// </summary>
        public void RemoveAction(bool showMsg)
        {
            control.DeleteAction(showMsg);
        }

        private void selectedZoneChanged(string zoneName)
        {
            // Null when nobody subscribed to the presenter, in which case the control's
            // notification is simply dropped; the other three handlers follow the same rule.
            if (SelectedZoneChanged != null)
            {
                SelectedZoneChanged(zoneName);
            }
        }

        private void zoneColorChanged(string zoneName, Color newColor)
        {
            if (ZoneColorChanged != null)
            {
                ZoneColorChanged(zoneName, newColor);
            }
        }

        private void ppsColorsChanged(Color color1, Color color2)
        {
            if (PPSColorsChanged != null)
            {
                PPSColorsChanged(color1, color2);
            }
        }

        private void enabledStateChangeRequested(bool enabled)
        {
            if (EnabledStateChangeRequested != null)
            {
                EnabledStateChangeRequested(enabled);
            }
        }
    }
}
