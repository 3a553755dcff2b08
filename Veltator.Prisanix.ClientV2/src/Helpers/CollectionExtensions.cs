/*
 * Wraps any sequence in a new ObservableCollection, keeping its order, so bound views see later
 * additions and removals.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Veltator.Prisanix.ClientV2.Helpers
{
    public static class CollectionExtensions
    {
        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> source)
        {
            return new ObservableCollection<T>(source);
        }
    }
}
