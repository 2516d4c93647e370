using System;
using System.Globalization;

namespace GarriVel.GalraLix.Tools
{
    public static partial class Utils
    {
        /// <summary>
        /// Splits "#AARRGGBB" (or "#RRGGBB", then opaque) into its components; other text gives
        /// opaque black.
        /// </summary>
        public static void GetColorComponents(string color, out byte a, out byte r, out byte g, out byte b)
        {
            uint argb = ParseArgb(color);
            a = (byte)(argb >> 24);
            r = (byte)(argb >> 16);
            g = (byte)(argb >> 8);
            b = (byte)argb;
        }

        /// <summary>"#AARRGGBB" or "#RRGGBB" as an ARGB number; other text gives opaque black.</summary>
        public static uint ParseArgb(string color)
        {
            string hex = (color ?? "").Trim().TrimStart('#');
            uint value;
            if ((hex.Length != 6 && hex.Length != 8) || !uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value))
            {
                return 0xFF000000;
            }
            return hex.Length == 6 ? 0xFF000000 | value : value;
        }

        public static string ToArgbString(uint argb)
        {
            return "#" + argb.ToString("X8", CultureInfo.InvariantCulture);
        }
    }
}
