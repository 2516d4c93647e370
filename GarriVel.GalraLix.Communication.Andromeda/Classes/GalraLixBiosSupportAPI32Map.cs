/*
 * Declares the 32-bit native library's four entry points for P/Invoke; the library is loaded by
 * name on the first call, and each function returns an int status where callers treat 0 as
 * success.
 */
using System.Runtime.InteropServices;

namespace GarriVel.GalraLix.Communication.Andromeda.Classes
{
    public class GalraLixBiosSupportAPI32Map
    {
        [DllImport("GalraLixBiosSupportAPI32")]
        public static extern int Initialize();

        [DllImport("GalraLixBiosSupportAPI32")]
        public static extern int Release();

        [DllImport("GalraLixBiosSupportAPI32")]
        public static extern int SetLightColor(uint leds, uint color);

        [DllImport("GalraLixBiosSupportAPI32")]
        public static extern int SetLightColorDataForPState(uint leds, uint color, int state);
    }
}
