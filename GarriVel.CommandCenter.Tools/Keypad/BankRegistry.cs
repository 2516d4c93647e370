using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;

namespace GarriVel.CommandCenter.Tools.Classes
{
    /// <summary>
    /// Where the keypad bank colours live: HKCU\Software\Cyberel\Keypad\Banks, one string value a
    /// bank, named after the bank, holding "#AARRGGBB". Banks are listed in name order.
    /// </summary>
    public static class BankRegistry
    {
        public const string BanksKey = @"Software\Cyberel\Keypad\Banks";

        public static List<KeyValuePair<string, string>> ReadColors()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(BanksKey))
            {
                if (key == null)
                {
                    return new List<KeyValuePair<string, string>>();
                }

                return key.GetValueNames()
                          .OrderBy(name => name, StringComparer.Ordinal)
                          .Select(name => new KeyValuePair<string, string>(name, Convert.ToString(key.GetValue(name))))
                          .ToList();
            }
        }

        public static void WriteColor(string bank, string color)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(BanksKey))
            {
                key.SetValue(bank, color);
            }
        }
    }
}
