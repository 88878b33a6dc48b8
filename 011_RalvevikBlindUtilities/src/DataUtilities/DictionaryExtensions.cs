using System;
using System.Collections.Generic;

namespace Ralvevik.BlindUtilities.DataUtilities
{
    public static class DictionaryExtensions
    {
        /// <summary>
        /// Stores value under a new key, or combine(old, value) under an existing one.
        /// </summary>
        public static void UpdateValue<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue value,
            Func<TValue, TValue, TValue> combine)
        {
            dictionary[key] = dictionary.TryGetValue(key, out var old) ? combine(old, value) : value;
        }

        /// <summary>
        /// Appends value to the key's list, making the list on first use.
        /// </summary>
        public static void Add<TKey, TValue>(this IDictionary<TKey, List<TValue>> dictionary, TKey key, TValue value)
        {
            if (!dictionary.TryGetValue(key, out var list))
            {
                dictionary[key] = list = new List<TValue>();
            }

            list.Add(value);
        }

        public static void AddToValue<TKey>(this IDictionary<TKey, int> dictionary, TKey key, int delta) =>
            UpdateValue(dictionary, key, delta, (l, r) => l + r);
    }
}
