namespace LightFXConfigurator.Classes.Data
{
    using System;
    using System.Collections.ObjectModel;

    /// <summary>
    /// One AppFX configuration (.afx): the application, how to find it (registry key, subkey, value
    /// name, executable), its cover image as file bytes, its categories and its events.
    /// </summary>
    public class AppFXConfiguration : DataObject
    {
        private string name;
        private string version;
        private string registryKey;
        private string subKey;
        private string valueName;
        private string executable;
        private byte[] image;

        /// <summary>
        /// Raised with the property name on every change, including changes inside categories,
        /// events and colours.
        /// </summary>
        public event Action<string> DataWasChanged;

        public AppFXConfiguration()
        {
            Categories = watch<Category>(nameof(Categories));
            Events = watch<Event>(nameof(Events));
        }

        public string Name { get => name; set => set(ref name, value); }
        public string Version { get => version; set => set(ref version, value); }
        public string RegistryKey { get => registryKey; set => set(ref registryKey, value); }
        public string SubKey { get => subKey; set => set(ref subKey, value); }
        public string ValueName { get => valueName; set => set(ref valueName, value); }
        public string Executable { get => executable; set => set(ref executable, value); }
        public byte[] Image { get => image; set => set(ref image, value); }
        public ObservableCollection<Category> Categories { get; }
        public ObservableCollection<Event> Events { get; }

        protected override void onPropertyChanged(string name)
        {
            base.onPropertyChanged(name);
            DataWasChanged?.Invoke(name);
        }
    }
}
