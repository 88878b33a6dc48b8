// Stand-in for Zenject's memory pools: MemoryPool, MonoMemoryPool, MonoPoolableMemoryPool, IPoolable, the pool
// interfaces, BindMemoryPool and its binder, and the static ListPool/HashSetPool/DictionaryPool.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Zenject
{
    /// <summary>
    /// Zenject's IMemoryPool also declares ItemType, Clear, Resize, ExpandBy and ShrinkBy, but this
    /// stub keeps only the three counts and the untyped Despawn.
    /// </summary>
    public interface IMemoryPool
    {
        int NumTotal { get; }
        int NumActive { get; }
        int NumInactive { get; }
        void Despawn(object item);
    }

    public interface IDespawnableMemoryPool<TValue> : IMemoryPool { void Despawn(TValue item); }
    public interface IMemoryPool<TValue> : IDespawnableMemoryPool<TValue> { TValue Spawn(); }
    public interface IMemoryPool<P1, TValue> : IDespawnableMemoryPool<TValue> { TValue Spawn(P1 p1); }
    public interface IMemoryPool<P1, P2, TValue> : IDespawnableMemoryPool<TValue> { TValue Spawn(P1 p1, P2 p2); }

    public interface IPoolable { void OnDespawned(); void OnSpawned(); }
    public interface IPoolable<P1> { void OnDespawned(); void OnSpawned(P1 p1); }
    public interface IPoolable<P1, P2> { void OnDespawned(); void OnSpawned(P1 p1, P2 p2); }

    internal interface IPoolSetup
    {
        void Setup(Func<object> create, int initialSize);
    }

    /// <summary>
    /// Keeps despawned items for reuse. Items come from the pool's binding (new object, or prefab copy injected by the
    /// container). Mono pools deactivate items while pooled and put them back under their first parent.
    /// </summary>
    public abstract class MemoryPoolBase<TContract> : IDespawnableMemoryPool<TContract>, IPoolSetup
    {
        private readonly Stack<TContract> _inactive = new Stack<TContract>();
        private Func<object> _create;
        private Transform _originalParent;
        private bool _parentKnown;
        private protected bool Mono;

        public int NumActive { get; private set; }
        public int NumInactive => _inactive.Count;
        public int NumTotal => NumActive + NumInactive;

        void IPoolSetup.Setup(Func<object> create, int initialSize)
        {
            _create = create;
            for (int i = 0; i < initialSize; i++)
            {
                _inactive.Push(Make());
            }
        }

        private TContract Make()
        {
            if (_create == null)
            {
                throw new ZenjectException($"Pool '{DiContainer.Name(GetType())}' was not created by a BindMemoryPool binding");
            }
            var item = (TContract)_create();
            OnCreated(item);
            return item;
        }

        private protected TContract GetInternal()
        {
            var item = _inactive.Count > 0 ? _inactive.Pop() : Make();
            NumActive++;
            OnSpawned(item);
            return item;
        }

        /// <summary>
        /// Unlike Zenject, which shrinks the pool back to its configured maximum size after a
        /// despawn, this stub never trims the inactive stack, so it keeps every item ever returned.
        /// </summary>
        public void Despawn(TContract item)
        {
            if (_inactive.Contains(item))
            {
                throw new ZenjectException($"Tried to return an item to pool '{DiContainer.Name(GetType())}' twice");
            }
            NumActive--;
            _inactive.Push(item);
            OnDespawned(item);
        }

        void IMemoryPool.Despawn(object item) => Despawn((TContract)item);

        public void Clear()
        {
            while (_inactive.Count > 0)
            {
                OnDestroyed(_inactive.Pop());
            }
        }

        protected virtual void OnCreated(TContract item)
        {
            if (Mono && item is Component component)
            {
                component.gameObject.SetActive(false);
                if (!_parentKnown)
                {
                    _originalParent = component.transform.parent;
                    _parentKnown = true;
                }
            }
        }

        protected virtual void OnDestroyed(TContract item)
        {
            if (Mono && item is Component component)
            {
                Object.Destroy(component.gameObject);
            }
        }

        protected virtual void OnSpawned(TContract item)
        {
            if (Mono && item is Component component)
            {
                component.gameObject.SetActive(true);
            }
        }

        protected virtual void OnDespawned(TContract item)
        {
            if (Mono && item is Component component)
            {
                component.gameObject.SetActive(false);
                if (component.transform.parent != _originalParent)
                {
                    component.transform.SetParent(_originalParent, false);
                }
            }
        }
    }

    public class MemoryPool<TValue> : MemoryPoolBase<TValue>, IMemoryPool<TValue>
    {
        public TValue Spawn()
        {
            var item = GetInternal();
            Reinitialize(item);
            return item;
        }

        protected virtual void Reinitialize(TValue item) { }
    }

    public class MemoryPool<P1, TValue> : MemoryPoolBase<TValue>, IMemoryPool<P1, TValue>
    {
        public TValue Spawn(P1 p1)
        {
            var item = GetInternal();
            Reinitialize(p1, item);
            return item;
        }

        protected virtual void Reinitialize(P1 p1, TValue item) { }
    }

    public class MemoryPool<P1, P2, TValue> : MemoryPoolBase<TValue>, IMemoryPool<P1, P2, TValue>
    {
        public TValue Spawn(P1 p1, P2 p2)
        {
            var item = GetInternal();
            Reinitialize(p1, p2, item);
            return item;
        }

        protected virtual void Reinitialize(P1 p1, P2 p2, TValue item) { }
    }

    public class MonoMemoryPool<TValue> : MemoryPool<TValue> where TValue : Component
    {
        public MonoMemoryPool() { Mono = true; }
    }

    public class MonoMemoryPool<P1, TValue> : MemoryPool<P1, TValue> where TValue : Component
    {
        public MonoMemoryPool() { Mono = true; }
    }

    public class MonoMemoryPool<P1, P2, TValue> : MemoryPool<P1, P2, TValue> where TValue : Component
    {
        public MonoMemoryPool() { Mono = true; }
    }

    public class MonoPoolableMemoryPool<TValue> : MemoryPool<TValue> where TValue : Component, IPoolable
    {
        public MonoPoolableMemoryPool() { Mono = true; }
        protected override void Reinitialize(TValue item) => item.OnSpawned();

        protected override void OnDespawned(TValue item)
        {
            item.OnDespawned();
            base.OnDespawned(item);
        }
    }

    public class MonoPoolableMemoryPool<P1, TValue> : MemoryPool<P1, TValue> where TValue : Component, IPoolable<P1>
    {
        public MonoPoolableMemoryPool() { Mono = true; }
        protected override void Reinitialize(P1 p1, TValue item) => item.OnSpawned(p1);

        protected override void OnDespawned(TValue item)
        {
            item.OnDespawned();
            base.OnDespawned(item);
        }
    }

    public class MonoPoolableMemoryPool<P1, P2, TValue> : MemoryPool<P1, P2, TValue> where TValue : Component, IPoolable<P1, P2>
    {
        public MonoPoolableMemoryPool() { Mono = true; }
        protected override void Reinitialize(P1 p1, P2 p2, TValue item) => item.OnSpawned(p1, p2);

        protected override void OnDespawned(TValue item)
        {
            item.OnDespawned();
            base.OnDespawned(item);
        }
    }

    /// <summary>BindMemoryPool's binder, also the argument of the FromPoolableMemoryPool lambdas.</summary>
    public class MemoryPoolInitialSizeMaxSizeBinder<TContract>
    {
        private readonly DiContainer _container;
        private readonly BindInfo _info;
        private int _initialSize;
        private List<TypeValuePair> _args;
        private Object _prefab;
        private Transform _parent;

        internal MemoryPoolInitialSizeMaxSizeBinder(DiContainer container, BindInfo info)
        {
            _container = container;
            _info = info;
        }

        /// <summary>
        /// Unlike Zenject's binder, this stub has no WithMaxSize, WithFixedSize or expand-method
        /// options, so every pool grows by one item whenever it runs empty, with no limit.
        /// </summary>
        public MemoryPoolInitialSizeMaxSizeBinder<TContract> WithInitialSize(int size) => Set(() => _initialSize = size);
        public MemoryPoolInitialSizeMaxSizeBinder<TContract> WithFactoryArguments<T1>(T1 a) => Set(() => _args = new List<TypeValuePair> { TypeValuePair.Of(a) });
        public MemoryPoolInitialSizeMaxSizeBinder<TContract> WithFactoryArguments<T1, T2>(T1 a, T2 b) =>
            Set(() => _args = new List<TypeValuePair> { TypeValuePair.Of(a), TypeValuePair.Of(b) });
        public MemoryPoolInitialSizeMaxSizeBinder<TContract> FromNew() => Set(() => _prefab = null);
        public MemoryPoolInitialSizeMaxSizeBinder<TContract> FromComponentInNewPrefab(Object prefab) => Set(() => _prefab = prefab);
        public MemoryPoolInitialSizeMaxSizeBinder<TContract> UnderTransform(Transform parent) => Set(() => _parent = parent);
        public MemoryPoolInitialSizeMaxSizeBinder<TContract> WhenInjectedInto<T>() => WhenInjectedInto(typeof(T));
        public MemoryPoolInitialSizeMaxSizeBinder<TContract> WhenInjectedInto(params Type[] targets) => Set(() => _info.Targets = targets);
        public MemoryPoolInitialSizeMaxSizeBinder<TContract> NonLazy() => Set(() => _info.NonLazy = true);

        private MemoryPoolInitialSizeMaxSizeBinder<TContract> Set(Action change)
        {
            change();
            return this;
        }

        internal object CreatePool(Type poolType)
        {
            var pool = _container.InstantiateInternal(poolType, _args);
            ((IPoolSetup)pool).Setup(() => _prefab != null
                ? _container.InstantiatePrefabForComponent(typeof(TContract), _prefab, _parent, null)
                : _container.InstantiateInternal(typeof(TContract), null), _initialSize);
            return pool;
        }
    }

    public partial class DiContainer
    {
        /// <summary>Binds the pool type, one pool per binding (bindings may be added at any time).</summary>
        public MemoryPoolInitialSizeMaxSizeBinder<TItem> BindMemoryPool<TItem, TPool>() where TPool : IMemoryPool
        {
            var info = AddBinding(new[] { typeof(TPool) }, Source.Method, Scope.Cached);
            var binder = new MemoryPoolInitialSizeMaxSizeBinder<TItem>(this, info);
            info.Method = _ => binder.CreatePool(typeof(TPool));
            return binder;
        }
    }

    /// <summary>A process-wide pool of plain objects (ListPool, HashSetPool, DictionaryPool).</summary>
    public class StaticMemoryPool<TValue> : IMemoryPool<TValue> where TValue : class, new()
    {
        private readonly Stack<TValue> _stack = new Stack<TValue>();
        private readonly Action<TValue> _onDespawned;

        public StaticMemoryPool(Action<TValue> onDespawned = null)
        {
            _onDespawned = onDespawned;
        }

        public int NumActive { get; private set; }
        public int NumInactive => _stack.Count;
        public int NumTotal => NumActive + NumInactive;

        public TValue Spawn()
        {
            lock (_stack)
            {
                NumActive++;
                return _stack.Count > 0 ? _stack.Pop() : new TValue();
            }
        }

        public void Despawn(TValue item)
        {
            _onDespawned?.Invoke(item);
            lock (_stack)
            {
                if (_stack.Contains(item))
                {
                    throw new ZenjectException($"Tried to return an item to pool '{DiContainer.Name(GetType())}' twice");
                }
                NumActive--;
                _stack.Push(item);
            }
        }

        void IMemoryPool.Despawn(object item) => Despawn((TValue)item);
    }

    public class ListPool<T> : StaticMemoryPool<List<T>>
    {
        public ListPool() : base(x => x.Clear()) { }
        public static ListPool<T> Instance { get; } = new ListPool<T>();
    }

    public class HashSetPool<T> : StaticMemoryPool<HashSet<T>>
    {
        public HashSetPool() : base(x => x.Clear()) { }
        public static HashSetPool<T> Instance { get; } = new HashSetPool<T>();
    }

    public class DictionaryPool<TKey, TValue> : StaticMemoryPool<Dictionary<TKey, TValue>>
    {
        public DictionaryPool() : base(x => x.Clear()) { }
        public static DictionaryPool<TKey, TValue> Instance { get; } = new DictionaryPool<TKey, TValue>();
    }
}
