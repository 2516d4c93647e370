using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LightFXConfigurator.Classes.Data;

namespace GarriVel.GalraLix.Editor.Classes
{
    /// <summary>
    /// One category of an application's effect configuration and the events in it.
    /// </summary>
    public class CategoryItem
    {
        public string Name { get; private set; }
        public ObservableCollection<Event> Events { get; private set; }

        public CategoryItem(string name, IEnumerable<Event> events)
        {
            Name = name;
            Events = new ObservableCollection<Event>(events);
        }
    }

    /// <summary>
    /// The events of an application's effect configuration grouped by their category (in the
    /// configuration's category order).
    /// </summary>
    public class CategoriesTree
    {
        public List<CategoryItem> Categories { get; private set; }

        public CategoriesTree(AppFXConfiguration config)
        {
            Categories = config == null
                ? new List<CategoryItem>()
                : config.Categories.Select(category => new CategoryItem(category.Name, config.Events.Where(e => e.Category == category.ID))).ToList();
        }
    }
}
