namespace LightFX
{
    /// <summary>
    /// A colour as the LightFX calls take it: brightness (alpha) and the three channels.
    /// </summary>
    public struct LFX_ColorStruct
    {
        public byte brightness;
        public byte red;
        public byte green;
        public byte blue;

        public LFX_ColorStruct(byte brightness, byte red, byte green, byte blue)
        {
            this.brightness = brightness;
            this.red = red;
            this.green = green;
            this.blue = blue;
        }
    }

    /// <summary>
    /// The kind of a lights device (and of the machine the controller runs on). Unknown is 0.
    /// </summary>
    public enum LFX_DeviceType
    {
        DEVTYPE_UNKNOWN = 0,
        DEVTYPE_CYBERELLAPTOP = 1,
        DEVTYPE_CYBERELDESKTOP = 2
    }
}
