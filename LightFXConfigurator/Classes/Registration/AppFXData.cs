namespace LightFXConfigurator.Classes.Registration
{
    /// <summary>
    /// One registered application as discovery lists it.
    /// </summary>
    public interface IAppFXData
    {
        /// <summary>The name it registered under, e.g. "AlarmX.exe".</summary>
        string Name { get; }
        LFX_ApplicationType AppType { get; }
    }

    /// <summary>
    /// One entry of the AppFX list file: the application and the content of its original
    /// configuration (.afx XML), which the editor's reset and restore read back.
    /// </summary>
    public class AppFXData : IAppFXData
    {
        public string Name { get; set; }
        public LFX_ApplicationType AppType { get; set; }
        public string OriginalConfigFile { get; set; }
    }
}
