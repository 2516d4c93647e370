namespace LightFXConfigurator
{
    /// <summary>
    /// The kind of a registered AppFX application. The editor's Games view lists FX_Game, its
    /// Applications view FX_Application; the other names are the same kinds as the files spell them.
    /// </summary>
    public enum LFX_ApplicationType
    {
        FX_Game = 0,
        LFX_AT_Game = FX_Game,
        LFX_AppGame = FX_Game,
        FX_Application = 1,
        LFX_AppMultimedia = FX_Application
    }

    /// <summary>
    /// The answer of an AppFX configuration call.
    /// </summary>
    public enum LFX_Result
    {
        LFX_Success = 0,
        LFX_Failure = 1,
        /// <summary>The answer does not fit the capacity the caller gave.</summary>
        LFX_Error_BuffSize = 2
    }
}
