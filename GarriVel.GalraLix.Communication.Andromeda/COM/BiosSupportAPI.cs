/*
 * Declares the dual COM interface for the lighting calls; each method returns an int status, and
 * callers in this program treat 0 as success.
 */
using System;
using System.Runtime.InteropServices;

namespace GarriVel.GalraLix.Communication.Andromeda.COM
{
    [ComVisible(true)]
    [Guid("66084259-B7FD-4EE0-9539-B0AD683C35FA")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface BiosSupportAPI
    {
        int Initialize();

        int Release();

        int SetLightColor(uint leds, uint color);

        int SetLightColorDataForPState(uint leds, uint color, int state);
    }
}
