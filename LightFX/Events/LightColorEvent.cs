namespace LightFX.Events
{
    /// <summary>
    /// One colour change waiting for LFX_Update: the lights (zone mask bits) of a device and their colour.
    /// </summary>
    public class LightColorEvent
    {
        public uint DeviceIndex { get; private set; }
        public uint LightMask { get; private set; }
        public LFX_ColorStruct Color { get; private set; }

        public LightColorEvent(uint deviceIndex, uint lightMask, LFX_ColorStruct color)
        {
            DeviceIndex = deviceIndex;
            LightMask = lightMask;
            Color = color;
        }
    }
}
