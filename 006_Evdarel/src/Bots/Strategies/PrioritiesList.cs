/*
 * A list of distinct values in priority order that wraps a List and forwards most members to it.
 * Add and the indexer setter keep each value at most once. Insert and the other members pass
 * straight through without that check.
 */
using System.Collections;
using System.Collections.Generic;

namespace Evdarel.Bots.Strategies
{
    public class PrioritiesList<TEnum> : IList<TEnum>, IReadOnlyList<TEnum>
    {
        private readonly IList<TEnum> _list;

        public PrioritiesList()
        {
            _list = new List<TEnum>();
        }

        #region IList
        public TEnum this[int index]
        {
            get => _list[index];
            // Moves an existing value rather than duplicating it. Removal happens first, so later
            // items shift: in [A, B, C], setting index 2 to A gives [B, C, A].
            set
            {
                if (_list.Contains(value))
                {
                    _list.Remove(value);
                }
                _list.Insert(index, value);
            }
        }

        public int Count => _list.Count;

        public bool IsReadOnly => _list.IsReadOnly;

        public IEnumerator<TEnum> GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        public void Add(TEnum item)
        {
            // A repeated Add keeps the value at its earlier position.
            if (_list.Contains(item))
            {
                return;
            }
            _list.Add(item);
        }

        public void Clear()
        {
            _list.Clear();
        }

        public bool Contains(TEnum item)
        {
            return _list.Contains(item);
        }

        public void CopyTo(TEnum[] array, int arrayIndex)
        {
            _list.CopyTo(array, arrayIndex);
        }

        public bool Remove(TEnum item)
        {
            return _list.Remove(item);
        }

        public int IndexOf(TEnum item)
        {
            return _list.IndexOf(item);
        }

        public void Insert(int index, TEnum item)
        {
            _list.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            _list.RemoveAt(index);
        }
        #endregion
    }
}
