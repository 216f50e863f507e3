using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace Cybebex
{
    public static class ObservableCollectionExtensions
    {
        /// <summary>
        /// Sorts in place by moving items one at a time, so observers get Remove and Insert events
        /// rather than a Reset. A misplaced item goes to its sorted index and the same position is
        /// checked again.
        /// </summary>
        public static void Sort<T>(this ObservableCollection<T> observable) where T : IComparable<T>, IEquatable<T>
        {
            var sortedList = observable.OrderBy(x => x).ToList();

            int ptr = 0;
            while (ptr < sortedList.Count)
            {
                if (!observable[ptr].Equals(sortedList[ptr]))
                {
                    T t = observable[ptr];
                    observable.RemoveAt(ptr);
                    // LastIndexOf finds the end of the run of equal items, so with duplicates each
                    // move still brings one more slot into sorted order.
                    observable.Insert(sortedList.LastIndexOf(t), t);
                }
                else
                {
                    ptr++;
                }
            }
        }
    }
}
