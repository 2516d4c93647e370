/*
 * Immutable carrier for one entry read on a background worker: the entry's name in the config
 * file, its display name, its raw image bytes and whether the validator found it missing. The
 * setters are private, so the constructor fixes every value.
 */
namespace GarriVel.GalraLix.Editor.Classes
{
    public class AppFXViewTransferDataClass
    {
        public string NameInConfigFile { get; private set; }
        public string AppName { get; private set; }
        public byte[] ImageBuffer { get; private set; }
        public bool IsMissing { get; private set; }

        public AppFXViewTransferDataClass(string nameInConfigFile, string name, byte[] buffer, bool isMissing)
        {
            NameInConfigFile = nameInConfigFile;
            AppName = name;
            ImageBuffer = buffer;
            IsMissing = isMissing;
        }
    }
}
