/*
 * Copies any enumerable into a new ObservableCollection, keeping its enumeration order, so plain
 * sequences can be bound to views that track changes.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace GarriVel.ThermalControls.Controller.Converters {

    public static class CollectionExtensions {

        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> value) {
            ObservableCollection<T> result = new ObservableCollection<T>();
            foreach (T item in value) {
                result.Add(item);
            }
            return result;
        }
    }
}
