namespace GarriVel.Tools
{
    public enum Platform
    {
        SERVER_X86,
        SERVER_X64,
        IX4_NVIDIA,
        IX4_ATI,
        M18X_I_NVIDIA,
        M18X_II_NVIDIA,
        Desktop,
        Previous_Desktop
    }
}
