namespace LightFXConfigurator.Classes.Data
{
    /// <summary>
    /// A group of events; events refer to it by ID.
    /// </summary>
    public class Category : DataObject
    {
        private int id;
        private string name;
        private string description;

        public int ID { get => id; set => set(ref id, value); }
        public string Name { get => name; set => set(ref name, value); }
        public string Description { get => description; set => set(ref description, value); }
    }
}
