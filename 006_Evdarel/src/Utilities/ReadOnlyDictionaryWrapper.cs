/*
 * Every member forwards to the wrapped dictionary, so later changes to that dictionary show
 * through. Unlike handing out the dictionary itself, callers cannot cast the wrapper back to a
 * writable type.
 */
using System.Collections;
using System.Collections.Generic;

namespace Evdarel.Utilities
{
    /// <summary>
    /// Read-only view over a dictionary; the wrapped dictionary is not copied.
    /// </summary>
    public class ReadOnlyDictionaryWrapper<TKey, TValue> : IReadOnlyDictionary<TKey, TValue>
    {
        private readonly IReadOnlyDictionary<TKey, TValue> _dictionary;

        public ReadOnlyDictionaryWrapper(IReadOnlyDictionary<TKey, TValue> dictionary)
        {
            _dictionary = dictionary;
        }

        public int Count => _dictionary.Count;
        public TValue this[TKey key] => _dictionary[key];
        public IEnumerable<TKey> Keys => _dictionary.Keys;
        public IEnumerable<TValue> Values => _dictionary.Values;

        public bool ContainsKey(TKey key) => _dictionary.ContainsKey(key);
        public bool TryGetValue(TKey key, out TValue value) => _dictionary.TryGetValue(key, out value);
        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() => _dictionary.GetEnumerator();
        /// <summary>
        /// The non-generic enumerator reuses the generic one.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
