using System;

namespace GarriVel.GalraLix.Tools
{
    /// <summary>Outcome of checking or loading a theme file; Ok and Valid are the same answer.</summary>
    public enum LoadingThemeResult
    {
        Ok = 0,
        Valid = 0,
        OtherError = 1,
        WrongModelError = 2,
        ReadOnlyMode = 3,
        FirstLoadingPredefinedTheme = 4
    }

    /// <summary>
    /// Theme modes (Basic: one action a zone, also called Monitoring and GalraLix, and INTERNAL where
    /// the colour picker edits in place; Advanced: action lists, also called Lighting, EXTERNAL where
    /// the picker is an OK/Cancel popup, and Viewer where the visualizations tree selects from code)
    /// and the colour picker's other display modes.
    /// </summary>
    public enum WorkingMode
    {
        Basic = 0,
        Monitoring = 0,
        GalraLix = 0,
        Advanced = 1,
        Lighting = 1,
        INTERNAL = 0,
        EXTERNAL = 1,
        Simple = 4,
        PPS = 5,
        Viewer = 1
    }

    public enum ActionEnum
    {
        Color = 0,
        COLOR = 0,
        Constant = 0,
        Morph = 1,
        MORPH = 1,
        Pulse = 2,
        PULSE = 2,
        PlayPowerStatus = 3,
        POWERSTATES = 3,
        PowerAction = 3,
        PowerButtonState = 3,
        BANK = 4,
        Ignore = 5
    }

    public enum DurationEnum
    {
        Normal = 0,
        NORMAL = 0,
        Long = 1,
        TEMPO_MODE = 1,
        Medium_Long_4s = 2,
        Infinite = 3
    }

    /// <summary>Type1: the model's main visualization; Application (also Custom and Monitoring): one for a program, which the user adds and removes.</summary>
    public enum VisualizationType
    {
        Type1 = 0,
        Custom = 2,
        Monitoring = 2,
        Application = 2
    }

    [Flags]
    public enum DevicesPresenceStatus
    {
        None = 0,
        // A device of the system: the dominant device is one both connected and in the theme.
        Available = 1,
        Connected = 1,
        Disconnected = 2,
        Hidden = 4,
        PhysicallyNotConnected = 8,
        // Added to the theme (UpdateDevicesInTheme) or found in it (SetDeviceAsPresentInTheme).
        PresentInTheme = 16,
        Present = 16,
        Normal = 64,
        NoDevice = 128,
        Missing = 256,
        Unknown = 512
    }

    public enum ChangesStatus
    {
        None = 0,
        NoChanges = 0,
        AcceptedChanges = 1,
        Accepted = 1,
        RejectedChanges = 2,
        Cancelled = 2,
        Canceled = 2
    }

    public enum BranchType
    {
        None = 0,
        Native = 1
    }

    public delegate void DevicesAddedRemovedEventHandler();
}
