// Stand-in for UniRx's CompositeDisposable, Disposable, DictionaryDisposable<TKey,TValue> and AddTo.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using RxDisposables = System.Reactive.Disposables;

namespace UniRx
{
    // Forwards to System.Reactive's sealed CompositeDisposable: Add after Dispose disposes at once, Remove and Clear dispose.
    public sealed class CompositeDisposable : ICollection<IDisposable>, IDisposable
    {
        private readonly RxDisposables.CompositeDisposable _inner;

        public CompositeDisposable()
        {
            _inner = new RxDisposables.CompositeDisposable();
        }

        public CompositeDisposable(params IDisposable[] disposables)
        {
            _inner = new RxDisposables.CompositeDisposable(disposables);
        }

        public int Count => _inner.Count;
        public bool IsDisposed => _inner.IsDisposed;
        public bool IsReadOnly => false;

        public void Add(IDisposable item) => _inner.Add(item);
        public bool Remove(IDisposable item) => _inner.Remove(item);
        public void Clear() => _inner.Clear();
        public bool Contains(IDisposable item) => _inner.Contains(item);
        public void CopyTo(IDisposable[] array, int arrayIndex) => _inner.CopyTo(array, arrayIndex);
        public void Dispose() => _inner.Dispose();
        public IEnumerator<IDisposable> GetEnumerator() => _inner.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public static class Disposable
    {
        public static readonly IDisposable Empty = RxDisposables.Disposable.Empty;

        public static IDisposable Create(Action dispose) => RxDisposables.Disposable.Create(dispose);
    }

    // Values are owned: overwriting, removing, clearing or disposing the dictionary disposes them.
    public sealed class DictionaryDisposable<TKey, TValue> : IDisposable where TValue : IDisposable
    {
        /// <summary>
        /// Unlike UniRx's version, this class is no IDictionary, so it has no Keys, Values or
        /// enumeration, and no call takes a lock.
        /// </summary>
        private readonly Dictionary<TKey, TValue> _inner = new Dictionary<TKey, TValue>();
        private bool _isDisposed;

        public int Count => _inner.Count;

        public TValue this[TKey key]
        {
            get => _inner[key];
            set
            {
                if (_isDisposed)
                {
                    value?.Dispose();
                    return;
                }
                if (_inner.TryGetValue(key, out var old) && !ReferenceEquals(old, value))
                    old?.Dispose();
                _inner[key] = value;
            }
        }

        public void Add(TKey key, TValue value)
        {
            if (_isDisposed)
            {
                value?.Dispose();
                return;
            }
            _inner.Add(key, value);
        }

        public bool Remove(TKey key)
        {
            if (!_inner.Remove(key, out var old))
                return false;
            old?.Dispose();
            return true;
        }

        public bool TryGetValue(TKey key, out TValue value) => _inner.TryGetValue(key, out value);
        public bool ContainsKey(TKey key) => _inner.ContainsKey(key);

        public void Clear()
        {
            var values = new List<TValue>(_inner.Values);
            _inner.Clear();
            foreach (var value in values)
                value?.Dispose();
        }

        public void Dispose()
        {
            _isDisposed = true;
            Clear();
        }
    }

    public static class DisposableExtensions
    {
        public static T AddTo<T>(this T disposable, ICollection<IDisposable> container) where T : IDisposable
        {
            // There are no argument checks, so a null container throws NullReferenceException
            // here, where UniRx throws ArgumentNullException.
            container.Add(disposable);
            return disposable;
        }

        // Disposed when the GameObject is destroyed (at once if it already is).
        public static T AddTo<T>(this T disposable, GameObject gameObject) where T : IDisposable
        {
            if (gameObject == null)
            {
                disposable.Dispose();
                return disposable;
            }
            var trigger = gameObject.GetComponent<DisposeOnDestroy>();
            if (trigger == null)
                trigger = gameObject.AddComponent<DisposeOnDestroy>();
            trigger.Add(gameObject, disposable);
            return disposable;
        }

        public static T AddTo<T>(this T disposable, Component component) where T : IDisposable =>
            disposable.AddTo(component == null ? null : component.gameObject);
    }

    internal sealed class DisposeOnDestroy : MonoBehaviour
    {
        private CompositeDisposable _items;
        private GameObject _owner;
        private bool _awake;
        private bool _watching;

        internal void Add(GameObject owner, IDisposable item)
        {
            // A copy made by Instantiate keeps none of the original's subscriptions.
            if (!ReferenceEquals(_owner, owner))
            {
                _owner = owner;
                _items = new CompositeDisposable();
            }
            _items.Add(item);
            // OnDestroy comes only to a behaviour that woke; until this one does, its object is checked each frame.
            if (!_awake && !_watching)
            {
                _watching = true;
                EngineLoop.FrameEnded += Watch;
            }
        }

        private void Awake() => _awake = true;

        private void Watch()
        {
            if (!_awake && _owner != null)
                return;
            _watching = false;
            EngineLoop.FrameEnded -= Watch;
            if (!_awake)
                _items.Dispose();
        }

        private void OnDestroy()
        {
            if (ReferenceEquals(_owner, gameObject))
                _items?.Dispose();
        }
    }
}
