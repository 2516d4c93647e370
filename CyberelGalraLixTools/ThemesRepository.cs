using System.Collections.Generic;

namespace GarriVel.GalraLix.Tools
{
    /// <summary>A set of theme files: name (file name without extension) to full path.</summary>
    public interface ThemesRepository
    {
        Dictionary<string, string> Themes { get; }
    }
}
