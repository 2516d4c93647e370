/*
 * Routes each native call to the 32- or 64-bit declarations by process bitness, so one assembly
 * runs in either kind of process. Because P/Invoke loads a library only when one of its functions
 * is first called, only the library matching the process has to be present.
 */
using System;

namespace GarriVel.GalraLix.Communication.Andromeda.Classes
{
    public class GalraLixBiosSupportAPIWrapper
    {
        /// <summary>
        /// Pointer size is 8 bytes in a 64-bit process and 4 in a 32-bit one; it is read once, when
        /// the class is first used.
        /// </summary>
        private static readonly bool is64BitsApp = IntPtr.Size == 8;

        public static int Initialize()
        {
            if (!is64BitsApp)
            {
                return GalraLixBiosSupportAPI32Map.Initialize();
            }
            else
            {
                return GalraLixBiosSupportAPI64Map.Initialize();
            }
        }

        public static int Release()
        {
            if (!is64BitsApp)
            {
                return GalraLixBiosSupportAPI32Map.Release();
            }
            else
            {
                return GalraLixBiosSupportAPI64Map.Release();
            }
        }

        public static int SetLightColor(uint leds, uint color)
        {
            if (!is64BitsApp)
            {
                return GalraLixBiosSupportAPI32Map.SetLightColor(leds, color);
            }
            else
            {
                return GalraLixBiosSupportAPI64Map.SetLightColor(leds, color);
            }
        }
        
        public static int SetLightColorDataForPState(uint leds, uint color, int state)
        {
            if (!is64BitsApp)
            {
                return GalraLixBiosSupportAPI32Map.SetLightColorDataForPState(leds, color, state);
            }
            else
            {
                return GalraLixBiosSupportAPI64Map.SetLightColorDataForPState(leds, color, state);
            }
        }
    }
}
