/*
 * Adds an AddRange extension to ObservableCollection that appends items one at a time, keeping
 * their order.
 */
using System.Collections.Generic;

namespace TeltaLix
{
    public static class ObservableCollectionExtend
    {
        /// <summary>
        /// Each Add raises its own change notification, so n items produce n events; an empty
        /// sequence changes nothing.
        /// </summary>
        public static void AddRange<TSource>(this System.Collections.ObjectModel.ObservableCollection<TSource> source, IEnumerable<TSource> items)
        {
            foreach (var item in items)
            {
                source.Add(item);
            }
        }
    }
}
