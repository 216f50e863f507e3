/*
 * Orders long values such as dates largest first, by negating the default comparison.
 */
using System.Collections.Generic;

namespace TeltaLix
{
    internal class DescendedDateComparer : IComparer<long>
    {
        public int Compare(long x, long y)
        {
            int result = Comparer<long>.Default.Compare(x, y);
            return -result;
        }
    }
}
