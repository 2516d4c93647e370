/*
 * Holds the COM identifiers both as strings and as parsed Guids; the interface and class ids must
 * match the Guid attributes on BiosSupportAPI and BiosSupportAPIClass, because ElevatedAPIClass
 * requests its COM object by these values.
 */
using System;
using System.Runtime.InteropServices;

namespace GarriVel.GalraLix.Communication.Andromeda.COM
{
    public class Settings
    {
        public const string APPID_COM = "F7EF3689-2FC3-4946-BD70-BF684ED37308";

        public const string IID_ANDROMEDA_BIOS_SUPPORT = "66084259-B7FD-4EE0-9539-B0AD683C35FA";

        public const string CLASSID_ANDROMEDA_BIOS_SUPPORT = "0DBCA9B6-3003-4299-B78D-DD6800FE06E8";

        public static readonly Guid IIDAndromedaBiosSupportGUID = new Guid(IID_ANDROMEDA_BIOS_SUPPORT);

        public static readonly Guid CLASSIDAndromedaBiosSupportGUID = new Guid(CLASSID_ANDROMEDA_BIOS_SUPPORT);
    }
}
