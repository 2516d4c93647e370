/*
 * Declares the same four entry points in the 64-bit native library; the library is loaded by name
 * on the first call, and callers treat a returned status of 0 as success.
 */
using System.Runtime.InteropServices;

namespace GarriVel.GalraLix.Communication.Andromeda.Classes
{
    public class GalraLixBiosSupportAPI64Map
    {
        [DllImport("GalraLixBiosSupportAPI64")]
        public static extern int Initialize();

        [DllImport("GalraLixBiosSupportAPI64")]
        public static extern int Release();

        [DllImport("GalraLixBiosSupportAPI64")]
        public static extern int SetLightColor(uint leds, uint color);

        [DllImport("GalraLixBiosSupportAPI64")]
        public static extern int SetLightColorDataForPState(uint leds, uint color, int state);
    }
}
