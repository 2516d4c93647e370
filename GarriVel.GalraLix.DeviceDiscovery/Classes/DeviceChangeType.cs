/*
 * Bit flags for kinds of device change; members combine with bitwise OR.
 */
using System;

namespace GarriVel.GalraLix.DeviceDiscovery.Classes
{
    [Flags()]
    public enum DeviceChangeType
    {
        None = 0,
        AddedRemoved = 1,
        Changed = 2
    }
}
