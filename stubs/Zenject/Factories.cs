// Stand-in for Zenject's factories: IFactory, PlaceholderFactory with 0 to 6 runtime parameters, BindFactory and its
// binders (scope, condition, pooled products).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Zenject
{
    public interface IFactory
    {
    }

    public interface IFactory<TValue> : IFactory { TValue Create(); }
    public interface IFactory<P1, TValue> : IFactory { TValue Create(P1 p1); }
    public interface IFactory<P1, P2, TValue> : IFactory { TValue Create(P1 p1, P2 p2); }
    public interface IFactory<P1, P2, P3, TValue> : IFactory { TValue Create(P1 p1, P2 p2, P3 p3); }
    public interface IFactory<P1, P2, P3, P4, TValue> : IFactory { TValue Create(P1 p1, P2 p2, P3 p3, P4 p4); }
    public interface IFactory<P1, P2, P3, P4, P5, TValue> : IFactory { TValue Create(P1 p1, P2 p2, P3 p3, P4 p4, P5 p5); }
    public interface IFactory<P1, P2, P3, P4, P5, P6, TValue> : IFactory { TValue Create(P1 p1, P2 p2, P3 p3, P4 p4, P5 p5, P6 p6); }

    /// <summary>A factory whose products are made as its BindFactory binding says (the runtime arguments are matched by type).</summary>
    public abstract class PlaceholderFactoryBase<TValue> : IFactory
    {
        /// <summary>
        /// Only the factory built by a BindFactory binding gets this delegate, so a factory
        /// instantiated any other way throws on Create; Zenject's factory receives its provider
        /// through injection instead.
        /// </summary>
        internal Func<List<TypeValuePair>, object> Creator;

        private protected TValue CreateInternal(params TypeValuePair[] args)
        {
            if (Creator == null)
            {
                throw new ZenjectException($"Factory '{DiContainer.Name(GetType())}' was not created by a BindFactory binding");
            }
            // Any exception thrown while building the product passes through unchanged here,
            // unlike Zenject, whose factory wraps construction errors in a ZenjectException that
            // names the factory.
            return (TValue)Creator(new List<TypeValuePair>(args));
        }

        private protected static TypeValuePair Arg<T>(T value) => new TypeValuePair(typeof(T), value);
    }

    public class PlaceholderFactory<TValue> : PlaceholderFactoryBase<TValue>, IFactory<TValue>
    {
        public virtual TValue Create() => CreateInternal();
    }

    public class PlaceholderFactory<P1, TValue> : PlaceholderFactoryBase<TValue>, IFactory<P1, TValue>
    {
        public virtual TValue Create(P1 p1) => CreateInternal(Arg(p1));
    }

    public class PlaceholderFactory<P1, P2, TValue> : PlaceholderFactoryBase<TValue>, IFactory<P1, P2, TValue>
    {
        public virtual TValue Create(P1 p1, P2 p2) => CreateInternal(Arg(p1), Arg(p2));
    }

    public class PlaceholderFactory<P1, P2, P3, TValue> : PlaceholderFactoryBase<TValue>, IFactory<P1, P2, P3, TValue>
    {
        public virtual TValue Create(P1 p1, P2 p2, P3 p3) => CreateInternal(Arg(p1), Arg(p2), Arg(p3));
    }

    public class PlaceholderFactory<P1, P2, P3, P4, TValue> : PlaceholderFactoryBase<TValue>, IFactory<P1, P2, P3, P4, TValue>
    {
        public virtual TValue Create(P1 p1, P2 p2, P3 p3, P4 p4) => CreateInternal(Arg(p1), Arg(p2), Arg(p3), Arg(p4));
    }

    public class PlaceholderFactory<P1, P2, P3, P4, P5, TValue> : PlaceholderFactoryBase<TValue>, IFactory<P1, P2, P3, P4, P5, TValue>
    {
        public virtual TValue Create(P1 p1, P2 p2, P3 p3, P4 p4, P5 p5) => CreateInternal(Arg(p1), Arg(p2), Arg(p3), Arg(p4), Arg(p5));
    }

    public class PlaceholderFactory<P1, P2, P3, P4, P5, P6, TValue> : PlaceholderFactoryBase<TValue>, IFactory<P1, P2, P3, P4, P5, P6, TValue>
    {
        public virtual TValue Create(P1 p1, P2 p2, P3 p3, P4 p4, P5 p5, P6 p6) =>
            CreateInternal(Arg(p1), Arg(p2), Arg(p3), Arg(p4), Arg(p5), Arg(p6));
    }

    /// <summary>The factory binding: the factory is cached per binding; products are new objects unless pooled.</summary>
    public class FactoryBinder<TContract>
    {
        internal readonly BindInfo Info;
        internal Func<List<TypeValuePair>, object> Product;

        internal FactoryBinder(DiContainer container, Type factoryType)
        {
            Product = args => container.InstantiateInternal(typeof(TContract), args);
            Info = container.AddBinding(new[] { factoryType }, Source.Method, Scope.Cached);
            Info.Method = _ =>
            {
                var factory = (PlaceholderFactoryBase<TContract>)container.InstantiateInternal(factoryType, null);
                factory.Creator = args => Product(args);
                return factory;
            };
        }

        public FactoryBinder<TContract> AsSingle() => Set(() => Info.Scope = Scope.Single);
        public FactoryBinder<TContract> AsCached() => Set(() => Info.Scope = Scope.Cached);
        public FactoryBinder<TContract> NonLazy() => Set(() => Info.NonLazy = true);
        public FactoryBinder<TContract> WhenInjectedInto<T>() => WhenInjectedInto(typeof(T));
        public FactoryBinder<TContract> WhenInjectedInto(params Type[] targets) => Set(() => Info.Targets = targets);

        public FactoryBinder<TContract> FromComponentInNewPrefab(UnityEngine.Object prefab) => Set(() =>
            Product = args => Info.Container.InstantiatePrefabForComponent(typeof(TContract), prefab, null, args));

        private FactoryBinder<TContract> Set(Action change)
        {
            change();
            return this;
        }

        // Products come from one pool per binding; spawn gets the runtime arguments and the pool.
        internal FactoryBinder<TContract> FromPool<TPool>(Action<MemoryPoolInitialSizeMaxSizeBinder<TContract>> configure,
            Func<TPool, List<TypeValuePair>, TContract> spawn)
        {
            var poolBinder = new MemoryPoolInitialSizeMaxSizeBinder<TContract>(Info.Container, null);
            configure?.Invoke(poolBinder);
            TPool pool = default;
            bool made = false;
            Product = args =>
            {
                if (!made)
                {
                    pool = (TPool)poolBinder.CreatePool(typeof(TPool));
                    made = true;
                }
                return spawn(pool, args);
            };
            return this;
        }
    }

    public sealed class FactoryFromBinder<TContract> : FactoryBinder<TContract>
    {
        internal FactoryFromBinder(DiContainer c, Type f) : base(c, f) { }
    }

    public sealed class FactoryFromBinder<P1, TContract> : FactoryBinder<TContract>
    {
        internal FactoryFromBinder(DiContainer c, Type f) : base(c, f) { }
    }

    public sealed class FactoryFromBinder<P1, P2, TContract> : FactoryBinder<TContract>
    {
        internal FactoryFromBinder(DiContainer c, Type f) : base(c, f) { }
    }

    public static class FactoryPoolExtensions
    {
        public static FactoryBinder<TContract> FromMonoPoolableMemoryPool<TContract>(this FactoryFromBinder<TContract> binder,
            Action<MemoryPoolInitialSizeMaxSizeBinder<TContract>> pool) where TContract : Component, IPoolable<IMemoryPool> =>
            binder.FromPool<MonoPoolableMemoryPool<IMemoryPool, TContract>>(pool, (p, args) => p.Spawn(p));

        public static FactoryBinder<TContract> FromPoolableMemoryPool<TContract, TPool>(this FactoryFromBinder<TContract> binder,
            Action<MemoryPoolInitialSizeMaxSizeBinder<TContract>> pool) where TPool : MemoryPool<IMemoryPool, TContract> =>
            binder.FromPool<TPool>(pool, (p, args) => p.Spawn(p));

        public static FactoryBinder<TContract> FromPoolableMemoryPool<P1, TContract, TPool>(this FactoryFromBinder<P1, TContract> binder,
            Action<MemoryPoolInitialSizeMaxSizeBinder<TContract>> pool) where TPool : MemoryPool<P1, IMemoryPool, TContract> =>
            binder.FromPool<TPool>(pool, (p, args) => p.Spawn((P1)args[0].Value, p));

        public static FactoryBinder<TContract> FromMonoPoolableMemoryPool<P1, TContract>(this FactoryFromBinder<P1, TContract> binder,
            Action<MemoryPoolInitialSizeMaxSizeBinder<TContract>> pool) where TContract : Component, IPoolable<P1, IMemoryPool> =>
            binder.FromPool<MonoPoolableMemoryPool<P1, IMemoryPool, TContract>>(pool, (p, args) => p.Spawn((P1)args[0].Value, p));
    }

    public partial class DiContainer
    {
        public FactoryFromBinder<TContract> BindFactory<TContract, TFactory>()
            where TFactory : PlaceholderFactory<TContract> => new FactoryFromBinder<TContract>(this, typeof(TFactory));

        public FactoryFromBinder<P1, TContract> BindFactory<P1, TContract, TFactory>()
            where TFactory : PlaceholderFactory<P1, TContract> => new FactoryFromBinder<P1, TContract>(this, typeof(TFactory));

        public FactoryFromBinder<P1, P2, TContract> BindFactory<P1, P2, TContract, TFactory>()
            where TFactory : PlaceholderFactory<P1, P2, TContract> => new FactoryFromBinder<P1, P2, TContract>(this, typeof(TFactory));

        public FactoryBinder<TContract> BindFactory<P1, P2, P3, TContract, TFactory>()
            where TFactory : PlaceholderFactory<P1, P2, P3, TContract> => new FactoryBinder<TContract>(this, typeof(TFactory));

        public FactoryBinder<TContract> BindFactory<P1, P2, P3, P4, TContract, TFactory>()
            where TFactory : PlaceholderFactory<P1, P2, P3, P4, TContract> => new FactoryBinder<TContract>(this, typeof(TFactory));

        public FactoryBinder<TContract> BindFactory<P1, P2, P3, P4, P5, TContract, TFactory>()
            where TFactory : PlaceholderFactory<P1, P2, P3, P4, P5, TContract> => new FactoryBinder<TContract>(this, typeof(TFactory));

        public FactoryBinder<TContract> BindFactory<P1, P2, P3, P4, P5, P6, TContract, TFactory>()
            where TFactory : PlaceholderFactory<P1, P2, P3, P4, P5, P6, TContract> => new FactoryBinder<TContract>(this, typeof(TFactory));
    }
}
