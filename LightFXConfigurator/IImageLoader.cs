namespace LightFXConfigurator
{
    using System.Windows.Media.Imaging;

    /// <summary>
    /// Builds the cover image of an AppFX configuration. Both methods return null when the data is
    /// no image.
    /// </summary>
    public interface IImageLoader
    {
        BitmapImage FromFile(string fileName);
        BitmapImage FromBuffer(byte[] buffer);
    }
}
