using System.IO;
using System.Windows.Media.Imaging;

namespace GarriVel.GalraLix.ModelResources
{
    /// <summary>
    /// Reads a model's thumbnail from the embedded images (Thumbs/&lt;model&gt;.png, else Default.png).
    /// </summary>
    public static class ThumbReader
    {
        public static BitmapImage GetThumbImage(string model)
        {
            var assembly = typeof(ThumbReader).Assembly;
            Stream stream = assembly.GetManifestResourceStream("Thumbs." + model + ".png")
                            ?? assembly.GetManifestResourceStream("Thumbs.Default.png");

            var image = new BitmapImage();
            image.BeginInit();
            image.CacheOption = BitmapCacheOption.OnLoad;
            image.StreamSource = stream;
            image.EndInit();
            image.Freeze();
            return image;
        }
    }
}
