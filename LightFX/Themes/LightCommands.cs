namespace LightFX.Themes
{
    /// <summary>
    /// The board commands a lights device takes: byte 1 is the command, a colour command carries the
    /// zone mask in bytes 3..5 and red, green, blue in bytes 6..8.
    /// </summary>
    public static class LightCommands
    {
        public const byte REPORT_ID = 0x02;
        public const byte SET_COLOR = 0x03;
        public const byte SET_TEMPO = 0x0E;

        public static byte[] SetColor(uint mask, byte red, byte green, byte blue)
        {
            return new byte[] { REPORT_ID, SET_COLOR, 0, (byte)(mask >> 16), (byte)(mask >> 8), (byte)mask, red, green, blue };
        }

        public static byte[] SetTempo(int tempo)
        {
            return new byte[] { REPORT_ID, SET_TEMPO, (byte)(tempo >> 8), (byte)tempo, 0, 0, 0, 0, 0 };
        }
    }
}
