using System.Collections.Generic;
using System.Linq;

namespace GarriVel.Tools
{
    /// <summary>
    /// One line of a file dialog's type list: the text shown and the pattern, e.g. "exe(*.exe)" and "*.exe".
    /// </summary>
    public class FilterEntry
    {
        public FilterEntry(string description, string pattern)
        {
            Description = description;
            Pattern = pattern;
        }

        public string Description { get; private set; }
        public string Pattern { get; private set; }

        /// <summary>
        /// The dialog filter string of the entries in order: "text|pattern|text|pattern".
        /// </summary>
        public static string Join(IEnumerable<FilterEntry> entries)
        {
            return string.Join("|", entries.Select(entry => entry.Description + "|" + entry.Pattern));
        }
    }
}
