namespace GarriVel.ThermalControls.Domain.Profiles
{
    public interface ProfileProcessor
    {
        /// <summary>
        /// True when the profile fits the board: every sensor and fan it names is installed.
        /// </summary>
        bool Verified(Profile profile);
    }
}
