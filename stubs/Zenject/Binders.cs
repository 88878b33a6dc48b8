// Stand-in for Zenject's fluent binders (Bind<T>().To<C>().From...().AsSingle().WithArguments(...).When...().NonLazy()),
// collapsed onto a few classes that all edit one binding.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Zenject
{
    public class ConditionBinder
    {
        internal readonly BindInfo Info;

        internal ConditionBinder(BindInfo info)
        {
            Info = info;
        }

        public ConditionBinder WithArguments<T1>(T1 a) => Args(TypeValuePair.Of(a));
        public ConditionBinder WithArguments<T1, T2>(T1 a, T2 b) => Args(TypeValuePair.Of(a), TypeValuePair.Of(b));
        public ConditionBinder WithArguments<T1, T2, T3>(T1 a, T2 b, T3 c) => Args(TypeValuePair.Of(a), TypeValuePair.Of(b), TypeValuePair.Of(c));
        public ConditionBinder WithArguments<T1, T2, T3, T4>(T1 a, T2 b, T3 c, T4 d) =>
            Args(TypeValuePair.Of(a), TypeValuePair.Of(b), TypeValuePair.Of(c), TypeValuePair.Of(d));

        private ConditionBinder Args(params TypeValuePair[] args)
        {
            Info.Args = new List<TypeValuePair>(args);
            return this;
        }

        public ConditionBinder WhenInjectedInto<T>() => WhenInjectedInto(typeof(T));

        public ConditionBinder WhenInjectedInto(params Type[] targets)
        {
            Info.Targets = targets;
            return this;
        }

        public ConditionBinder NonLazy()
        {
            Info.NonLazy = true;
            return this;
        }

        public ConditionBinder OnInstantiated(Action<InjectContext, object> callback)
        {
            Info.OnInstantiated += callback;
            return this;
        }
    }

    public class ScopeBinder : ConditionBinder
    {
        internal ScopeBinder(BindInfo info) : base(info)
        {
        }

        /// <summary>One instance per concrete type in the container (per prefab for prefab bindings).</summary>
        public ConditionBinder AsSingle() => As(Scope.Single);

        /// <summary>One instance per binding.</summary>
        public ConditionBinder AsCached() => As(Scope.Cached);

        public ConditionBinder AsTransient() => As(Scope.Transient);

        private ConditionBinder As(Scope scope)
        {
            Info.Scope = scope;
            return this;
        }
    }

    public class FromBinder<TContract> : ScopeBinder
    {
        internal FromBinder(BindInfo info) : base(info)
        {
        }

        private ScopeBinder From(Source source)
        {
            Info.Source = source;
            return this;
        }

        public ScopeBinder FromNew() => From(Source.New);
        public ScopeBinder FromResolve() => From(Source.Resolve);
        public ScopeBinder FromComponentSibling() => From(Source.Sibling);
        public ScopeBinder FromNewComponentOnNewGameObject() => From(Source.NewGameObject);

        public ScopeBinder FromInstance(TContract instance)
        {
            Info.Instance = instance;
            return From(Source.Instance);
        }

        /// <summary>
        /// Takes a parameterless delegate here and drops the context; Zenject's FromMethod takes a
        /// Func&lt;InjectContext, TContract&gt; and passes the context in.
        /// </summary>
        public ScopeBinder FromMethod(Func<TContract> method)
        {
            Info.Method = _ => method();
            return From(Source.Method);
        }

        public ScopeBinder FromResolveGetter<TObj>(Func<TObj, TContract> getter)
        {
            var container = Info.Container;
            Info.Method = ctx => getter((TObj)container.Resolve(
                new InjectContext(container, typeof(TObj), null, ctx.ObjectType, ctx.ObjectInstance, false)));
            return From(Source.Method);
        }

        public ScopeBinder FromComponentInChildren(bool excludeSelf = false, bool includeInactive = true) =>
            Lookup(Source.InChildren, excludeSelf, includeInactive);

        public ScopeBinder FromComponentsInChildren(bool excludeSelf = false, bool includeInactive = true) =>
            Lookup(Source.AllInChildren, excludeSelf, includeInactive);

        public ScopeBinder FromComponentInParents(bool excludeSelf = false, bool includeInactive = false) =>
            Lookup(Source.InParents, excludeSelf, includeInactive);

        private ScopeBinder Lookup(Source source, bool excludeSelf, bool includeInactive)
        {
            Info.ExcludeSelf = excludeSelf;
            Info.IncludeInactive = includeInactive;
            return From(source);
        }

        public ScopeBinder FromComponentInNewPrefab(Object prefab)
        {
            Info.Prefab = prefab;
            return From(Source.Prefab);
        }
    }

    public class ConcreteIdBinder<TContract> : FromBinder<TContract>
    {
        internal ConcreteIdBinder(BindInfo info) : base(info)
        {
        }

        public ConcreteIdBinder<TContract> WithId(object id)
        {
            Info.Id = id;
            return this;
        }

        /// <summary>
        /// No constraint ties TConcrete to TContract in this stub; Zenject's To&lt;TConcrete&gt;
        /// requires TConcrete to derive from TContract, so a mismatch is caught there at compile
        /// time.
        /// </summary>
        public FromBinder<TConcrete> To<TConcrete>() => new FromBinder<TConcrete>(SetTo(typeof(TConcrete)));
        public FromBinder<object> To(params Type[] types) => new FromBinder<object>(SetTo(types));
        public FromBinder<TContract> ToSelf() => this;

        private BindInfo SetTo(params Type[] types)
        {
            Info.ToTypes = new List<Type>(types);
            return Info;
        }
    }

    /// <summary>Decorate&lt;T&gt;().With&lt;D&gt;(): resolving T from this container gives a D built around the bound T.</summary>
    public class DecoratorBinder<TContract>
    {
        private readonly DiContainer _container;

        internal DecoratorBinder(DiContainer container)
        {
            _container = container;
        }

        public DecoratorScopeBinder With<TDecorator>() where TDecorator : TContract
        {
            var decorator = new Decorator { Contract = typeof(TContract), Type = typeof(TDecorator) };
            _container.AddDecorator(decorator);
            return new DecoratorScopeBinder(decorator);
        }
    }

    /// <summary>By default one decorator per decorated instance; AsTransient makes one per lookup.</summary>
    public class DecoratorScopeBinder
    {
        private readonly Decorator _decorator;

        internal DecoratorScopeBinder(Decorator decorator)
        {
            _decorator = decorator;
        }

        public DecoratorScopeBinder AsSingle() => Transient(false);
        public DecoratorScopeBinder AsCached() => Transient(false);
        public DecoratorScopeBinder AsTransient() => Transient(true);

        private DecoratorScopeBinder Transient(bool value)
        {
            _decorator.Transient = value;
            return this;
        }

        public DecoratorScopeBinder WithArguments<T1>(T1 a) => Args(TypeValuePair.Of(a));
        public DecoratorScopeBinder WithArguments<T1, T2>(T1 a, T2 b) => Args(TypeValuePair.Of(a), TypeValuePair.Of(b));
        public DecoratorScopeBinder WithArguments<T1, T2, T3>(T1 a, T2 b, T3 c) => Args(TypeValuePair.Of(a), TypeValuePair.Of(b), TypeValuePair.Of(c));

        private DecoratorScopeBinder Args(params TypeValuePair[] args)
        {
            _decorator.Args = new List<TypeValuePair>(args);
            return this;
        }
    }
}
