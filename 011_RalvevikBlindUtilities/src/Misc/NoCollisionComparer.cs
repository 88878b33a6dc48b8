using System.Collections.Generic;

namespace Ralvevik.BlindUtilities.Misc
{
    /// <summary>
    /// Never reports two keys as equal, so sorted collections keep duplicate keys; an equal key
    /// sorts after those already present (first in, first out among equals).
    /// </summary>
    public sealed class NoCollisionComparer<T> : IComparer<T>
    {
        private readonly bool _descending;

        public NoCollisionComparer(bool descending = false)
        {
            _descending = descending;
        }

        public int Compare(T x, T y)
        {
            var result = _descending ? Comparer<T>.Default.Compare(y, x) : Comparer<T>.Default.Compare(x, y);
            // Sorted collections compare the stored key (x) with the new one (y).
            return result == 0 ? -1 : result;
        }
    }
}
