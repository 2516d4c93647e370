namespace LightFXConfigurator.Classes.Data
{
    /// <summary>
    /// One colour of an event, 0xAARRGGBB.
    /// </summary>
    public class Color : DataObject
    {
        private uint value;

        public uint Value { get => value; set => set(ref this.value, value); }

        /// <summary>
        /// The value as WPF writes colours, e.g. 0xFF0000FF gives "#FF0000FF".
        /// </summary>
        public string ToWPFColorString() => $"#{Value:X8}";
    }
}
