// Stand-in for Windows' power-scheme API (powrprof.dll: PowerEnumerate, PowerReadFriendlyName,
// PowerReadDescription, PowerGetActiveScheme, PowerSetActiveScheme). Holds the machine's usual three
// schemes and the active one; a change lasts for the life of the process. Return codes as powrprof's.
using System;

namespace PowerSchemes
{
    public static class PowrProf
    {
        public const uint ERROR_SUCCESS = 0;
        public const uint ERROR_FILE_NOT_FOUND = 2;
        public const uint ERROR_NO_MORE_ITEMS = 259;

        private static readonly object sync = new object();
        private static readonly Guid[] schemes =
        {
            new Guid("381b4222-f694-41f0-9685-ff5bb260df2e"),
            new Guid("8c5e7fda-e8bf-4a96-9a85-a6e23a8c635c"),
            new Guid("a1841308-3541-4fab-bc81-f71556f20b4a")
        };
        private static readonly string[] names = { "Balanced", "High performance", "Power saver" };
        private static readonly string[] descriptions =
        {
            "Automatically balances performance with energy consumption on capable hardware.",
            "Favors performance, but may use more energy.",
            "Saves energy by reducing your computer's performance where possible."
        };
        private static Guid active = schemes[0];

        public static uint PowerEnumerate(uint index, out Guid scheme)
        {
            scheme = index < schemes.Length ? schemes[index] : Guid.Empty;
            return index < schemes.Length ? ERROR_SUCCESS : ERROR_NO_MORE_ITEMS;
        }

        public static uint PowerReadFriendlyName(Guid scheme, out string name)
        {
            int i = Array.IndexOf(schemes, scheme);
            name = i < 0 ? null : names[i];
            return i < 0 ? ERROR_FILE_NOT_FOUND : ERROR_SUCCESS;
        }

        public static uint PowerReadDescription(Guid scheme, out string description)
        {
            int i = Array.IndexOf(schemes, scheme);
            description = i < 0 ? null : descriptions[i];
            return i < 0 ? ERROR_FILE_NOT_FOUND : ERROR_SUCCESS;
        }

        public static uint PowerGetActiveScheme(out Guid scheme)
        {
            lock (sync)
            {
                scheme = active;
            }
            return ERROR_SUCCESS;
        }

        public static uint PowerSetActiveScheme(Guid scheme)
        {
            if (Array.IndexOf(schemes, scheme) < 0)
            {
                return ERROR_FILE_NOT_FOUND;
            }
            lock (sync)
            {
                active = scheme;
            }
            return ERROR_SUCCESS;
        }
    }
}
