using GarriVel.GalraLix.Tools;

namespace GarriVel.GalraLix.Editor.Classes
{
    /// <summary>
    /// The shared objects the editor's presenters create (one name for the callers that import
    /// both the tools' and the command center's object factories).
    /// </summary>
    public static class ObjectFactory
    {
        public static GalraLixDeviceRepository NewGalraLixDeviceRepository()
        {
            return GarriVel.GalraLix.Tools.Classes.ObjectFactory.NewGalraLixDeviceRepository();
        }
    }
}
