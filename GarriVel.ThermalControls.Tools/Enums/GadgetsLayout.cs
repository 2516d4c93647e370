namespace GarriVel.ThermalControls.Tools.Enums
{
    /// <summary>
    /// How the desktop gadgets are lined up; the "Dock" layouts also move every gadget along when one
    /// is dragged.
    /// </summary>
    public enum GadgetsLayout
    {
        None,
        Horizontal,
        HorizontalDock,
        Vertical,
        VerticalDock,
        Cascade,
        CascadeDock
    }
}
