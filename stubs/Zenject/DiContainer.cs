// Stand-in for Zenject's DiContainer: bindings with scopes, ids and conditions, lookup falling back to the
// parent container, collection injection, constructor/field/property/method injection, decorators,
// prefab and component creation, and the start-up/dispose lifecycle used by SceneContext.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace Zenject
{
    internal enum Scope { Transient, Cached, Single }

    internal enum Source { New, Instance, Method, Resolve, Sibling, InChildren, AllInChildren, InParents, Prefab, NewGameObject }

    internal sealed class BindInfo
    {
        public DiContainer Container;
        public Type[] Contracts;
        public List<Type> ToTypes; // null: each contract is its own concrete type
        public object Id;
        public Source Source;
        public Scope Scope;
        public object Instance;
        public Func<InjectContext, object> Method;
        public Object Prefab;
        public bool ExcludeSelf, IncludeInactive;
        public List<TypeValuePair> Args;
        public Type[] Targets; // WhenInjectedInto
        public bool NonLazy;
        public Action<InjectContext, object> OnInstantiated;

        public bool Matches(Type contract, InjectContext ctx) =>
            Equals(Id, ctx.Identifier) && Array.IndexOf(Contracts, contract) >= 0
            && (Targets == null || ctx.ObjectType != null && Targets.Any(t => t.IsAssignableFrom(ctx.ObjectType)));
    }

    internal sealed class Decorator
    {
        public Type Contract, Type;
        public List<TypeValuePair> Args = new List<TypeValuePair>();
        public bool Transient;
        public readonly Dictionary<object, object> Cache = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
    }

    public partial class DiContainer
    {
        private readonly DiContainer _parent;
        private readonly List<BindInfo> _bindings = new List<BindInfo>();
        private readonly Dictionary<Type, List<BindInfo>> _byContract = new Dictionary<Type, List<BindInfo>>();
        private readonly Dictionary<object, List<object>> _cache = new Dictionary<object, List<object>>();
        private readonly List<Decorator> _decorators = new List<Decorator>();
        private readonly List<object> _injectQueue = new List<object>();
        private readonly HashSet<object> _queued = new HashSet<object>(ReferenceEqualityComparer.Instance);
        private List<object> _initializables = new List<object>(), _disposables = new List<object>();
        private bool _disposed;

        [ThreadStatic] private static List<(BindInfo, Type)> _inProgress;
        private static GameObject _holder;
        private static readonly ConcurrentDictionary<Type, TypeData> _types = new ConcurrentDictionary<Type, TypeData>();

        public DiContainer() : this(null)
        {
        }

        public DiContainer(DiContainer parent)
        {
            _parent = parent;
            AddBinding(new[] { typeof(DiContainer) }, Source.Instance).Instance = this;
        }

        public DiContainer ParentContainer => _parent;

        /// <summary>The context object whose scene receives the GameObjects this container creates.</summary>
        internal GameObject ContextObject { get; set; }

        // ---- binding ----

        internal BindInfo AddBinding(IEnumerable<Type> contracts, Source source = Source.New, Scope scope = Scope.Transient)
        {
            var info = new BindInfo { Container = this, Contracts = contracts.Distinct().ToArray(), Source = source, Scope = scope };
            _bindings.Add(info);
            foreach (var contract in info.Contracts)
            {
                if (!_byContract.TryGetValue(contract, out var list))
                {
                    _byContract[contract] = list = new List<BindInfo>();
                }
                list.Add(info);
            }
            return info;
        }

        public ConcreteIdBinder<T> Bind<T>() => new ConcreteIdBinder<T>(AddBinding(new[] { typeof(T) }));
        public ConcreteIdBinder<T1> Bind<T1, T2>() => new ConcreteIdBinder<T1>(AddBinding(new[] { typeof(T1), typeof(T2) }));
        public ConcreteIdBinder<T1> Bind<T1, T2, T3>() => new ConcreteIdBinder<T1>(AddBinding(new[] { typeof(T1), typeof(T2), typeof(T3) }));
        public ConcreteIdBinder<T1> Bind<T1, T2, T3, T4>() =>
            new ConcreteIdBinder<T1>(AddBinding(new[] { typeof(T1), typeof(T2), typeof(T3), typeof(T4) }));
        public ConcreteIdBinder<object> Bind(params Type[] contracts) => new ConcreteIdBinder<object>(AddBinding(contracts));

        public FromBinder<T> BindInterfacesTo<T>() => new FromBinder<T>(BindTo(typeof(T), false));
        public FromBinder<object> BindInterfacesTo(Type type) => new FromBinder<object>(BindTo(type, false));
        public FromBinder<T> BindInterfacesAndSelfTo<T>() => new FromBinder<T>(BindTo(typeof(T), true));
        public FromBinder<object> BindInterfacesAndSelfTo(Type type) => new FromBinder<object>(BindTo(type, true));

        private BindInfo BindTo(Type type, bool self)
        {
            var info = AddBinding(self ? type.GetInterfaces().Append(type) : type.GetInterfaces());
            info.ToTypes = new List<Type> { type };
            return info;
        }

        public ScopeBinder BindInstance<T>(T instance)
        {
            var info = AddBinding(new[] { typeof(T) }, Source.Instance);
            info.Instance = instance;
            return new ScopeBinder(info);
        }

        public void BindInstances(params object[] instances)
        {
            foreach (var instance in instances)
            {
                AddBinding(new[] { instance.GetType() }, Source.Instance).Instance = instance;
            }
        }

        public DecoratorBinder<T> Decorate<T>() => new DecoratorBinder<T>(this);

        internal void AddDecorator(Decorator decorator) => _decorators.Add(decorator);

        /// <summary>
        /// An ambiguous set of bindings makes this throw, since it goes through FindUnique;
        /// Zenject's HasBinding only checks that at least one binding matches.
        /// </summary>
        public bool HasBinding<T>() => FindUnique(new InjectContext(this, typeof(T), null, null, null, true)) != null;

        // ---- resolving ----

        public T Resolve<T>() => (T)Resolve(new InjectContext(this, typeof(T), null, null, null, false));
        public T ResolveId<T>(object id) => (T)Resolve(new InjectContext(this, typeof(T), id, null, null, false));
        public object Resolve(Type type) => Resolve(new InjectContext(this, type, null, null, null, false));
        public T TryResolve<T>() where T : class => (T)Resolve(new InjectContext(this, typeof(T), null, null, null, true));
        public List<T> ResolveAll<T>() => ResolveAll(new InjectContext(this, typeof(T), null, null, null, true), false).Cast<T>().ToList();

        internal object Resolve(InjectContext ctx)
        {
            var binding = FindUnique(ctx);
            if (binding != null)
            {
                var results = binding.Container.Produce(binding, ctx.MemberType, ctx);
                if (results.Count == 1)
                {
                    return results[0];
                }
                if (results.Count > 1)
                {
                    throw new ZenjectException($"Found multiple matches when only one was expected for type '{Name(ctx.MemberType)}'{Where(ctx)}");
                }
            }
            else
            {
                var element = ElementType(ctx.MemberType);
                if (element != null)
                {
                    var all = ResolveAll(new InjectContext(this, element, ctx.Identifier, ctx.ObjectType, ctx.ObjectInstance, true), false);
                    if (ctx.MemberType.IsArray)
                    {
                        var array = Array.CreateInstance(element, all.Count);
                        for (int i = 0; i < all.Count; i++) array.SetValue(all[i], i);
                        return array;
                    }
                    var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                    foreach (var item in all) list.Add(item);
                    return list;
                }
            }
            if (ctx.Optional)
            {
                return null;
            }
            throw new ZenjectException($"Unable to resolve '{Name(ctx.MemberType)}'" +
                (ctx.Identifier != null ? $" with id '{ctx.Identifier}'" : "") + Where(ctx));
        }

        // Single lookup: the nearest container with a match wins; among several there, a lone conditional one.
        private BindInfo FindUnique(InjectContext ctx)
        {
            for (var container = this; container != null; container = container._parent)
            {
                var matches = container.Matches(ctx.MemberType, ctx);
                if (matches.Count == 0)
                {
                    continue;
                }
                if (matches.Count > 1)
                {
                    var conditional = matches.Where(b => b.Targets != null).ToList();
                    if (conditional.Count != 1)
                    {
                        throw new ZenjectException($"Found multiple matches when only one was expected for type '{Name(ctx.MemberType)}'{Where(ctx)}");
                    }
                    return conditional[0];
                }
                return matches[0];
            }
            return null;
        }

        private List<BindInfo> Matches(Type contract, InjectContext ctx) =>
            _byContract.TryGetValue(contract, out var list) ? list.Where(b => b.Matches(contract, ctx)).ToList() : new List<BindInfo>();

        internal List<object> ResolveAll(InjectContext ctx, bool localOnly)
        {
            var results = new List<object>();
            for (var container = this; container != null; container = localOnly ? null : container._parent)
            {
                foreach (var binding in container.Matches(ctx.MemberType, ctx))
                {
                    results.AddRange(container.Produce(binding, ctx.MemberType, ctx));
                }
            }
            return results;
        }

        private static Type ElementType(Type type)
        {
            if (type.IsArray && type.GetArrayRank() == 1)
            {
                return type.GetElementType();
            }
            if (!type.IsGenericType)
            {
                return null;
            }
            var definition = type.GetGenericTypeDefinition();
            return definition == typeof(List<>) || definition == typeof(IEnumerable<>) || definition == typeof(IList<>)
                || definition == typeof(IReadOnlyList<>) || definition == typeof(ICollection<>) || definition == typeof(IReadOnlyCollection<>)
                ? type.GetGenericArguments()[0]
                : null;
        }

        // The instances of one binding for one contract, scoped, queued-injected and decorated.
        private List<object> Produce(BindInfo binding, Type contract, InjectContext ctx)
        {
            var results = new List<object>();
            foreach (var concrete in binding.ToTypes ?? new List<Type> { contract })
            {
                results.AddRange(GetOrCreate(binding, concrete, ctx));
            }
            for (int i = 0; i < results.Count; i++)
            {
                FlushQueued(results[i]);
                foreach (var decorator in _decorators)
                {
                    if (decorator.Contract == contract && results[i] != null)
                    {
                        results[i] = Decorate(decorator, contract, results[i]);
                    }
                }
            }
            return results;
        }

        private object Decorate(Decorator decorator, Type contract, object inner)
        {
            if (decorator.Transient || !decorator.Cache.TryGetValue(inner, out var result))
            {
                var args = new List<TypeValuePair> { new TypeValuePair(contract, inner) };
                args.AddRange(decorator.Args);
                result = InstantiateInternal(decorator.Type, args);
                if (!decorator.Transient) decorator.Cache[inner] = result;
            }
            return result;
        }

        private List<object> GetOrCreate(BindInfo b, Type concrete, InjectContext ctx)
        {
            object key = b.Scope == Scope.Transient ? null
                : b.Scope == Scope.Single && (b.Source == Source.New || b.Source == Source.NewGameObject) ? concrete
                : b.Scope == Scope.Single && b.Source == Source.Prefab ? (b.Prefab, concrete)
                : (object)(b, concrete);
            if (key != null && _cache.TryGetValue(key, out var cached))
            {
                return cached;
            }
            var progress = _inProgress ??= new List<(BindInfo, Type)>();
            if (progress.Contains((b, concrete)))
            {
                var chain = progress.SkipWhile(p => p != (b, concrete)).Select(p => p.Item2).Append(concrete).ToList();
                throw new ZenjectException("Circular dependency detected: " +
                    string.Join(" -> ", chain.Where((t, i) => i == 0 || chain[i - 1] != t).Select(Name)));
            }
            progress.Add((b, concrete));
            try
            {
                var results = new List<object>();
                var sub = new InjectContext(this, concrete, null, ctx.ObjectType, ctx.ObjectInstance, ctx.Optional);
                switch (b.Source)
                {
                    case Source.New:
                        // Cached before member injection, so [Inject] member cycles between singletons resolve.
                        InstantiateInternal(concrete, b.Args, o =>
                        {
                            results.Add(o);
                            if (key != null) _cache[key] = results;
                        });
                        break;
                    case Source.Instance:
                        results.Add(b.Instance);
                        break;
                    case Source.Method:
                        results.Add(b.Method(ctx));
                        break;
                    case Source.Resolve:
                        results.Add(Resolve(sub));
                        break;
                    case Source.Prefab:
                        // Cached once made, before the prefab's objects are injected, so they may ask for it.
                        InstantiatePrefabForComponent(concrete, b.Prefab, null, b.Args, c =>
                        {
                            results.Add(c);
                            if (key != null) _cache[key] = results;
                        });
                        break;
                    case Source.NewGameObject:
                        results.Add(NewComponentOnNewGameObject(concrete, b.Args));
                        break;
                    default:
                        results.AddRange(FindComponents(b, concrete, ctx));
                        break;
                }
                if (key != null) _cache[key] = results;
                if (b.OnInstantiated != null && b.Source != Source.Instance && b.Source != Source.Resolve)
                {
                    foreach (var result in results) b.OnInstantiated(ctx, result);
                }
                return results;
            }
            catch
            {
                if (key != null) _cache.Remove(key);
                throw;
            }
            finally
            {
                progress.Remove((b, concrete));
            }
        }

        private static IEnumerable<object> FindComponents(BindInfo b, Type concrete, InjectContext ctx)
        {
            if (!(ctx.ObjectInstance is Component target))
            {
                throw new ZenjectException($"'{Name(concrete)}' is bound to a component lookup, which needs a Component " +
                    $"injection target, not '{Name(ctx.ObjectType)}'");
            }
            IEnumerable<Component> found;
            switch (b.Source)
            {
                case Source.Sibling:
                    found = target.gameObject.GetComponents(concrete);
                    break;
                case Source.InParents:
                    // IncludeInactive is not read for parent lookups: GetComponents on each
                    // transform also returns components of inactive objects, while Unity's
                    // GetComponentsInParent leaves those out unless includeInactive is true.
                    found = Parents(b.ExcludeSelf ? target.transform.parent : target.transform)
                        .SelectMany(t => t.gameObject.GetComponents(concrete));
                    break;
                default:
                    found = target.gameObject.GetComponentsInChildren(concrete, b.IncludeInactive)
                        .Where(c => !b.ExcludeSelf || c.gameObject != target.gameObject);
                    break;
            }
            found = found.Where(c => !ReferenceEquals(c, target));
            return b.Source == Source.AllInChildren ? found.ToList<object>() : found.Take(1).ToList<object>();
        }

        private static IEnumerable<Transform> Parents(Transform t)
        {
            for (; t != null; t = t.parent) yield return t;
        }

        // ---- instantiating and injecting ----

        public T Instantiate<T>(IEnumerable<object> extraArgs = null) => (T)Instantiate(typeof(T), extraArgs);

        /// <summary>
        /// A null extra argument becomes an object-typed pair here, because TypeValuePair.Of infers
        /// T as object, so it fits only object-typed points; Zenject's argument list asserts
        /// instead, as it cannot infer a type from null.
        /// </summary>
        public object Instantiate(Type type, IEnumerable<object> extraArgs = null) =>
            InstantiateInternal(type, extraArgs?.Select(TypeValuePair.Of).ToList());

        public void Inject(object injectable) => Inject(injectable, null);

        public void Inject(object injectable, IEnumerable<object> extraArgs) =>
            InjectMembers(injectable, extraArgs?.Select(TypeValuePair.Of).ToList());

        /// <summary>Injects the object before it is first resolved, or at the end of start-up.</summary>
        public void QueueForInject(object injectable)
        {
            if (_queued.Add(injectable))
            {
                _injectQueue.Add(injectable);
            }
        }

        private void FlushQueued(object instance)
        {
            if (instance != null && _queued.Remove(instance))
            {
                InjectMembers(instance, null);
            }
        }

        internal object InstantiateInternal(Type type, List<TypeValuePair> args, Action<object> constructed = null)
        {
            if (type.IsAbstract || type.IsInterface || typeof(Component).IsAssignableFrom(type))
            {
                throw new ZenjectException($"Cannot instantiate '{Name(type)}': it is abstract, an interface or a " +
                    "component (use a component binding such as FromNewComponentOnNewGameObject)");
            }
            object instance;
            var pending = args == null ? null : new List<TypeValuePair>(args);
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                instance = ScriptableObject.CreateInstance(type);
            }
            else
            {
                var data = Analyze(type);
                if (data.Ctor == null)
                {
                    throw new ZenjectException($"'{Name(type)}' has no constructor the container can use");
                }
                var values = data.CtorParams.Select(p => ResolvePoint(p, pending, type, null)).ToArray();
                instance = data.Ctor.Invoke(BindingFlags.DoNotWrapExceptions, null, values, null);
            }
            constructed?.Invoke(instance);
            // Extra arguments that no point used are dropped silently here; Zenject throws when
            // arguments passed in are left unused.
            InjectMembers(instance, pending);
            return instance;
        }

        private void InjectMembers(object instance, List<TypeValuePair> pending)
        {
            var type = instance.GetType();
            var data = Analyze(type);
            foreach (var (member, point) in data.Members)
            {
                var value = ResolvePoint(point, pending, type, instance);
                if (member is FieldInfo field) field.SetValue(instance, value);
                else ((PropertyInfo)member).SetValue(instance, value);
            }
            foreach (var (method, points) in data.Methods)
            {
                var values = points.Select(p => ResolvePoint(p, pending, type, instance)).ToArray();
                method.Invoke(instance, BindingFlags.DoNotWrapExceptions, null, values, null);
            }
        }

        private object ResolvePoint(InjectPoint point, List<TypeValuePair> pending, Type objectType, object objectInstance)
        {
            if (pending != null)
            {
                for (int i = 0; i < pending.Count; i++)
                {
                    if (point.Type.IsAssignableFrom(pending[i].Type))
                    {
                        var arg = pending[i].Value;
                        pending.RemoveAt(i);
                        return arg;
                    }
                }
            }
            var value = Resolve(new InjectContext(this, point.Type, point.Id, objectType, objectInstance, point.Optional));
            if (value == null && point.Optional)
            {
                return point.HasDefault ? point.Default : point.Type.IsValueType ? Activator.CreateInstance(point.Type) : null;
            }
            return value;
        }

        // ---- GameObjects ----

        public GameObject InstantiatePrefab(Object prefab, Transform parent = null) => InstantiatePrefabInternal(prefab, parent, null, null);

        public T InstantiatePrefabForComponent<T>(Object prefab, Transform parent = null, IEnumerable<object> extraArgs = null) =>
            (T)InstantiatePrefabForComponent(typeof(T), prefab, parent, extraArgs?.Select(TypeValuePair.Of).ToList());

        internal object InstantiatePrefabForComponent(Type type, Object prefab, Transform parent, List<TypeValuePair> args,
            Action<Component> made = null)
        {
            Component component = null;
            InstantiatePrefabInternal(prefab, parent, type, c =>
            {
                component = c;
                if (c != null) made?.Invoke(c);
            }, args);
            if (component == null)
            {
                throw new ZenjectException($"Prefab '{prefab?.name}' has no component of type '{Name(type)}'");
            }
            return component;
        }

        // The copy is made under an inactive holder, so every MonoBehaviour of it is injected before its Awake runs
        // (when it is moved to its parent or scene and activated).
        private GameObject InstantiatePrefabInternal(Object prefab, Transform parent, Type lookup, Action<Component> found,
            List<TypeValuePair> args = null)
        {
            var source = prefab as GameObject ?? (prefab as Component)?.gameObject;
            if (source == null)
            {
                throw new ZenjectException("Cannot instantiate a null prefab");
            }
            if (_holder == null)
            {
                _holder = new GameObject("Zenject inactive copies");
                _holder.SetActive(false);
                Object.DontDestroyOnLoad(_holder);
            }
            var copy = (GameObject)Object.Instantiate(source, _holder.transform, false);
            var main = lookup == null ? null : copy.GetComponentInChildren(lookup, true);
            found?.Invoke(main);
            foreach (var behaviour in copy.GetComponentsInChildren<MonoBehaviour>(true))
            {
                InjectMembers(behaviour, behaviour == main ? args : null);
            }
            bool active = copy.activeSelf;
            copy.SetActive(false);
            copy.transform.SetParent(parent, false);
            if (parent == null)
            {
                PlaceInScene(copy);
            }
            copy.SetActive(active);
            return copy;
        }

        private Component NewComponentOnNewGameObject(Type type, List<TypeValuePair> args)
        {
            var go = new GameObject(type.Name);
            go.SetActive(false);
            PlaceInScene(go);
            var component = go.AddComponent(type);
            InjectMembers(component, args);
            go.SetActive(true);
            return component;
        }

        private void PlaceInScene(GameObject go)
        {
            for (var container = this; container != null; container = container._parent)
            {
                if (container.ContextObject != null)
                {
                    SceneManager.MoveGameObjectToScene(go, container.ContextObject.scene);
                    return;
                }
            }
            SceneManager.MoveGameObjectToScene(go, SceneManager.GetActiveScene());
        }

        // ---- start-up and disposal (SceneContext) ----

        /// <summary>NonLazy bindings, then the local IInitializable/IDisposable bindings, then the inject queue.</summary>
        internal void ResolveRoots()
        {
            foreach (var binding in _bindings.Where(b => b.NonLazy).ToList())
            {
                Produce(binding, binding.Contracts[0], new InjectContext(this, binding.Contracts[0], binding.Id, null, null, false));
            }
            _initializables = ResolveAll(new InjectContext(this, typeof(IInitializable), null, null, null, false), true).Distinct().ToList();
            _disposables = ResolveAll(new InjectContext(this, typeof(IDisposable), null, null, null, false), true).Distinct().ToList();
            while (_injectQueue.Count > 0)
            {
                var next = _injectQueue[0];
                _injectQueue.RemoveAt(0);
                FlushQueued(next);
            }
        }

        internal void InitializeAll()
        {
            // Runs in the order ResolveRoots collected them; Zenject's InitializableManager first
            // sorts by the execution order bound with BindExecutionOrder.
            foreach (IInitializable initializable in _initializables)
            {
                try
                {
                    initializable.Initialize();
                }
                catch (Exception e)
                {
                    throw new ZenjectException($"Error occurred while initializing IInitializable with type '{Name(initializable.GetType())}'", e);
                }
            }
        }

        internal void DisposeAll()
        {
            if (_disposed) return;
            _disposed = true;
            for (int i = _disposables.Count - 1; i >= 0; i--)
            {
                try
                {
                    ((IDisposable)_disposables[i]).Dispose();
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.LogException(e);
                }
            }
        }

        // ---- helpers ----

        private static string Where(InjectContext ctx)
        {
            var path = _inProgress == null || _inProgress.Count == 0 ? "" : $" (object graph: {string.Join(" -> ", _inProgress.Select(p => Name(p.Item2)))})";
            return (ctx.ObjectType != null ? $" while building '{Name(ctx.ObjectType)}'" : "") + path;
        }

        internal static string Name(Type t)
        {
            if (t == null) return "(none)";
            var prefix = t.IsNested && !t.IsGenericParameter ? Name(t.DeclaringType) + "." : "";
            if (!t.IsGenericType) return prefix + t.Name;
            var name = t.Name.Contains('`') ? t.Name.Substring(0, t.Name.IndexOf('`')) : t.Name;
            return $"{prefix}{name}<{string.Join(", ", t.GetGenericArguments().Select(Name))}>";
        }

        private sealed class InjectPoint
        {
            public Type Type;
            public object Id;
            public bool Optional, HasDefault;
            public object Default;
        }

        private sealed class TypeData
        {
            public ConstructorInfo Ctor;
            public InjectPoint[] CtorParams;
            public readonly List<(MemberInfo, InjectPoint)> Members = new List<(MemberInfo, InjectPoint)>();
            public List<(MethodInfo, InjectPoint[])> Methods = new List<(MethodInfo, InjectPoint[])>();
        }

        private static TypeData Analyze(Type type) => _types.GetOrAdd(type, t =>
        {
            var data = new TypeData();
            if (!t.IsAbstract && !typeof(Object).IsAssignableFrom(t))
            {
                // The [Inject] constructor, else the only one (any visibility), else the public one with most parameters.
                var ctors = t.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                data.Ctor = ctors.FirstOrDefault(c => c.IsDefined(typeof(InjectAttribute), false))
                    ?? (ctors.Length == 1 ? ctors[0] : ctors.Where(c => c.IsPublic).OrderByDescending(c => c.GetParameters().Length).FirstOrDefault());
                data.CtorParams = data.Ctor?.GetParameters().Select(p => Point(p.ParameterType, p.GetCustomAttribute<InjectAttributeBase>(), p)).ToArray();
            }
            var chain = new List<Type>();
            for (var x = t; x != null && x != typeof(object) && x != typeof(MonoBehaviour); x = x.BaseType) chain.Insert(0, x);
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            foreach (var x in chain)
            {
                foreach (var member in x.GetFields(flags).Cast<MemberInfo>().Concat(x.GetProperties(flags)))
                {
                    var attribute = member.GetCustomAttribute<InjectAttributeBase>(false);
                    if (attribute != null)
                    {
                        data.Members.Add((member, Point(member is FieldInfo f ? f.FieldType : ((PropertyInfo)member).PropertyType, attribute, null)));
                    }
                }
                foreach (var method in x.GetMethods(flags).Where(m => m.IsDefined(typeof(InjectAttributeBase), false)))
                {
                    data.Methods.Add((method, method.GetParameters().Select(p => Point(p.ParameterType, p.GetCustomAttribute<InjectAttributeBase>(), p)).ToArray()));
                }
            }
            // An overridden [Inject] method runs once (virtually), at the most derived declaration.
            data.Methods = data.Methods.Where((m, i) => !data.Methods.Skip(i + 1)
                .Any(n => n.Item1.GetBaseDefinition().MethodHandle == m.Item1.GetBaseDefinition().MethodHandle)).ToList();
            return data;
        });

        private static InjectPoint Point(Type type, InjectAttributeBase attribute, ParameterInfo parameter)
        {
            bool hasDefault = parameter != null && parameter.HasDefaultValue;
            var value = hasDefault ? parameter.DefaultValue : null;
            return new InjectPoint
            {
                Type = type, Id = attribute?.Id, Optional = attribute?.Optional == true || hasDefault,
                HasDefault = hasDefault && value != null && !(value is DBNull), Default = value,
            };
        }
    }
}
