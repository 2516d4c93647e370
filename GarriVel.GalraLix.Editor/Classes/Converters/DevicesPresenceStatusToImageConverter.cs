/*
 * Converts a DevicesPresenceStatus into a thumbnail image for one-way WPF binding. Missing maps to
 * an exclamation image and Unknown to a plus image. Normal, NoDevice and values that are not a
 * status give null, and so does ConvertBack. Images come from a pack URI built from the name of
 * the assembly loaded from ApplicationSettings.DllResourceFileName.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Reflection;
using System.Windows.Media.Imaging;
using GarriVel.GalraLix.Tools;

namespace GarriVel.GalraLix.Editor.Classes.Converters
{
    [ValueConversion(typeof(DevicesPresenceStatus), typeof(BitmapImage))]
    public class DevicesPresenceStatusToImageConverter : IValueConverter
    {
        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            if (!(value is DevicesPresenceStatus))
                return null;

            return getThumbImage((DevicesPresenceStatus)value);
        }

        public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            return null;
        }

        private static BitmapImage getThumbImage(DevicesPresenceStatus status)
        {
            if (status == DevicesPresenceStatus.Normal
                || status == DevicesPresenceStatus.NoDevice)
                return null;

            // Any failure while loading the assembly or building the image is swallowed, so the
            // binding gets null, not an exception.
            try
            {

                string thumbName = "";
                switch (status)
                {
                    case DevicesPresenceStatus.Normal:
                    case DevicesPresenceStatus.NoDevice:
                        return null;
                    case DevicesPresenceStatus.Missing:
                        thumbName = "exclamation";
                        break;
                    case DevicesPresenceStatus.Unknown:
                        thumbName = "plus";
                        break;
                }

                var dllAssemblyName = Assembly.Load(ApplicationSettings.DllResourceFileName).GetName().Name;

                var path = string.Format("pack://application:,,,/{0};component/Thumbs/{1}.png", dllAssemblyName, thumbName);
                return new BitmapImage(new Uri(path, UriKind.Absolute));
            }
            catch { }
            return null;
        }
    }
}
