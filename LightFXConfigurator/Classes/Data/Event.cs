namespace LightFXConfigurator.Classes.Data
{
    using System.Collections.ObjectModel;

    /// <summary>
    /// An application event, the ID of its category and the colours it shows in turn.
    /// </summary>
    public class Event : DataObject
    {
        private int id;
        private string name;
        private int category;
        private string description;

        public Event()
        {
            Colors = watch<Color>(nameof(Colors));
        }

        public int ID { get => id; set => set(ref id, value); }
        public string Name { get => name; set => set(ref name, value); }
        public int Category { get => category; set => set(ref category, value); }
        public string Description { get => description; set => set(ref description, value); }
        /// <summary>
        /// The description as the editor shows it (never null); not stored apart.
        /// </summary>
        public string EventDescription => Description ?? "";
        public ObservableCollection<Color> Colors { get; }
    }
}
