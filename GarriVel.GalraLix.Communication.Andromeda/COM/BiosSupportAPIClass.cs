/*
 * Exposes the native lighting calls as a COM class: each method passes its arguments unchanged to
 * the static wrapper, which picks the 32- or 64-bit library, and returns that status as is.
 */
using System;
using System.Runtime.InteropServices;
using GarriVel.GalraLix.Communication.Andromeda.Classes;
using GarriVel.GalraLix.Communication.Andromeda.COM;

namespace GarriVel.GalraLix.Communication.Andromeda.COM
{
    /// <summary>
    /// With no class interface, COM clients reach these methods only through the BiosSupportAPI
    /// interface.
    /// </summary>
    [ComVisible(true)]
    [Guid("0DBCA9B6-3003-4299-B78D-DD6800FE06E8")]
    [ClassInterface(ClassInterfaceType.None)]
    public class BiosSupportAPIClass : BiosSupportAPI
    {
        public int Initialize()
        {
            return GalraLixBiosSupportAPIWrapper.Initialize();
        }

        public int Release()
        {
            return GalraLixBiosSupportAPIWrapper.Release();
        }

        public int SetLightColor(uint leds, uint color)
        {
            return GalraLixBiosSupportAPIWrapper.SetLightColor(leds, color);
        }

        public int SetLightColorDataForPState(uint leds, uint color, int state)
        {
            return GalraLixBiosSupportAPIWrapper.SetLightColorDataForPState(leds, color, state);
        }
    }
}
