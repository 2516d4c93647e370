namespace GarriVel.GalraLix.Editor.Classes.ApplicationComponents
{
    /// <summary>
    /// The parts of the editor, by name.
    /// </summary>
    public enum EditorComponentName
    {
        Editor = 0,
        ThemeManager = 1,
        RealTimePreview = 2,
        OnScreenPreview = 3
    }
}
