namespace LightFXConfigurator.Classes.Data
{
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Base of the configuration data: raises PropertyChanged for its own properties and, under the
    /// collection's name, for every change of a watched collection or of an item in it.
    /// </summary>
    public abstract class DataObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void set<T>(ref T field, T value, [CallerMemberName] string name = null)
        {
            if (Equals(field, value))
                return;
            field = value;
            onPropertyChanged(name);
        }

        protected virtual void onPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// A new collection whose additions, removals and item changes are reported as a change of
        /// the property called name.
        /// </summary>
        protected ObservableCollection<T> watch<T>(string name) where T : DataObject
        {
            var list = new ObservableCollection<T>();
            PropertyChangedEventHandler itemChanged = (s, e) => onPropertyChanged(name);
            list.CollectionChanged += (s, e) =>
            {
                if (e.OldItems != null)
                    foreach (T item in e.OldItems)
                        item.PropertyChanged -= itemChanged;
                if (e.NewItems != null)
                    foreach (T item in e.NewItems)
                        item.PropertyChanged += itemChanged;
                onPropertyChanged(name);
            };
            return list;
        }
    }
}
