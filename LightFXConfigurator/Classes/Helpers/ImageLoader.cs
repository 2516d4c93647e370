namespace LightFXConfigurator.Classes.Helpers
{
    using System;
    using System.IO;
    using System.Windows.Media.Imaging;

    /// <summary>
    /// Decodes cover images. The image keeps its bytes as a seekable StreamSource at position 0,
    /// so a caller can copy them into the configuration.
    /// </summary>
    public class ImageLoader : IImageLoader
    {
        public BitmapImage FromFile(string fileName) => FromBuffer(File.ReadAllBytes(fileName));

        public BitmapImage FromBuffer(byte[] buffer)
        {
            var stream = new MemoryStream(buffer);
            var image = new BitmapImage();
            try
            {
                image.BeginInit();
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.StreamSource = stream;
                image.EndInit();
            }
            catch (Exception e) when (e is NotSupportedException || e is FileFormatException)
            {
                // Not an image the decoders know.
                return null;
            }
            stream.Position = 0;
            return image;
        }
    }
}
