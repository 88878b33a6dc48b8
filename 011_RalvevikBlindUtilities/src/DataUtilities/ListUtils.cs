/*
 * Picks a random element and shuffles lists in place, both drawing integers from
 * UnityEngine.Random.
 */
using System.Collections.Generic;
using Random = UnityEngine.Random;

namespace Ralvevik.BlindUtilities.DataUtilities
{
    public static class ListUtils
    {
        /// <summary>
        /// Throws on an empty list.
        /// </summary>
        public static T PickRandom<T>(this IReadOnlyList<T> list) => list[Random.Range(0, list.Count)];

        /// <summary>
        /// Fisher-Yates shuffle.
        /// </summary>
        public static void ShuffleInPlace<T>(this IList<T> list)
        {
            for (var i = list.Count - 1; i > 0; i--)
            {
                // Unity's int Range excludes its maximum, so j runs from 0 to i and the element
                // may stay put; for example, i = 2 draws from {0, 1, 2}.
                var j = Random.Range(0, i + 1);
                (list[i], list[j]) = (list[j], list[i]);
            }
        }
    }
}
