namespace LightFXConfigurator.Classes.Helpers
{
    using System;
    using System.Windows.Media;

    public static class Utils
    {
        /// <summary>
        /// The first element of the given type in the visual tree below element (depth first), or
        /// null; e.g. the ScrollViewer inside a ListBox template, which has no name.
        /// </summary>
        public static Visual GetDescendantByType(Visual element, Type type)
        {
            if (element == null || type.IsInstanceOfType(element))
                return element;
            (element as System.Windows.FrameworkElement)?.ApplyTemplate();
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
            {
                var found = GetDescendantByType(VisualTreeHelper.GetChild(element, i) as Visual, type);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>
        /// Hex digits to a number, e.g. "FF0000FF" gives 4278190335; too many digits throw.
        /// </summary>
        public static long ConvertHexToInt(string hex) => Convert.ToInt64(hex, 16);

        /// <summary>
        /// Splits 0xAARRGGBB into its bytes.
        /// </summary>
        public static void GetColorComponents(uint color, out byte a, out byte r, out byte g, out byte b)
        {
            a = (byte)(color >> 24);
            r = (byte)(color >> 16);
            g = (byte)(color >> 8);
            b = (byte)color;
        }
    }
}
