/*
 * Holds one theme's name, path and whether it came from the predefined set; values are set once in
 * the constructor and cannot change afterwards.
 */
using GarriVel.GalraLix.SupportService;

namespace GarriVel.GalraLix.SupportService.Classes
{
    public class ThemeClass : Theme
    {
        public string Name { get; private set; }
        public string Path { get; private set; }
        public bool IsPredefined { get; private set; }

        public ThemeClass(string name, string path, bool isPredefined)
        {
            Name = name;
            Path = path;
            IsPredefined = isPredefined;
        }
    }
}
