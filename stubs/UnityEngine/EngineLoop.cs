// Stand-in for Unity's player loop: the frame driver the host calls (EngineLoop), Time, the main-thread
// SynchronizationContext, message dispatch by reflection and the coroutine scheduler with its yield instructions.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class EngineLoop
    {
        private static readonly ConcurrentQueue<Action> _posted = new ConcurrentQueue<Action>();
        private static readonly MainThreadContext _context = new MainThreadContext();
        private static int _mainThreadId;
        private static bool _quitSent;

        public static int FrameCount { get; private set; }
        public static event Action FrameStarted;
        public static event Action FrameEnded;
        public static bool QuitRequested { get; internal set; }
        public static bool IsMainThread => _mainThreadId == 0 || Thread.CurrentThread.ManagedThreadId == _mainThreadId;
        public static SynchronizationContext Context => _context;

        public static void Post(Action action)
        {
            if (action != null) _posted.Enqueue(action);
        }

        // Makes the calling thread the engine's main thread and installs the main-thread context on it.
        public static void BindToCurrentThread()
        {
            _mainThreadId = Thread.CurrentThread.ManagedThreadId;
            if (SynchronizationContext.Current != _context) SynchronizationContext.SetSynchronizationContext(_context);
        }

        internal static void EnsureBound()
        {
            if (_mainThreadId == 0) BindToCurrentThread();
        }

        /// <summary>
        /// A frame here has no FixedUpdate message, physics step or rendering. fixedDeltaTime is
        /// not read, unlike Unity, which calls FixedUpdate at that interval.
        /// </summary>
        public static void Step(float deltaTime)
        {
            if (_mainThreadId != Thread.CurrentThread.ManagedThreadId || SynchronizationContext.Current != _context) BindToCurrentThread();
            FrameCount++;
            Time.Advance(deltaTime);
            FrameStarted?.Invoke();
            Pump();
            Lifecycle.RunStarts();
            Lifecycle.Broadcast(m => m.Update, null, true);
            AsyncOperation.TickAll();
            Coroutines.Tick(false);
            Lifecycle.Broadcast(m => m.LateUpdate, null, true);
            // OnGUI is called once per frame. Unity calls it once per GUI event, for example both
            // a layout and a repaint pass in the same frame.
            Lifecycle.Broadcast(m => m.OnGUI, null, true);
            Coroutines.Tick(true);
            Lifecycle.ProcessDestroys();
            Input.EndFrame();
            if (QuitRequested && !_quitSent)
            {
                _quitSent = true;
                SendApplicationQuit();
            }
            FrameEnded?.Invoke();
        }

        public static void SendApplicationFocus(bool focus)
        {
            Application.RaiseFocus(focus);
            Lifecycle.Broadcast(m => m.OnApplicationFocus, new object[] { focus }, false);
        }
        public static void SendApplicationPause(bool pause) => Lifecycle.Broadcast(m => m.OnApplicationPause, new object[] { pause }, false);
        public static void SendApplicationQuit() => Lifecycle.Broadcast(m => m.OnApplicationQuit, null, false);

        // Runs the actions posted so far (not those they post in turn: they wait for the next frame).
        public static void Pump()
        {
            int n = _posted.Count;
            for (int i = 0; i < n && _posted.TryDequeue(out var a); i++)
            {
                try { a(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        // Tests: destroys every object and scene, clears time, input, posted work and registries.
        public static void Reset()
        {
            while (_posted.TryDequeue(out _)) { }
            SceneManagement.SceneManager.ResetAll();
            Lifecycle.Reset();
            AsyncOperation.ResetAll();
            Time.Reset();
            Input.Reset();
            AddressableAssets.Addressables.ResetAll();
            FrameCount = 0;
            QuitRequested = false;
            _quitSent = false;
        }

        private sealed class MainThreadContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => EngineLoop.Post(() => d(state));

            public override void Send(SendOrPostCallback d, object state)
            {
                if (IsMainThread) { d(state); return; }
                using var done = new ManualResetEventSlim();
                Exception error = null;
                EngineLoop.Post(() =>
                {
                    try { d(state); }
                    catch (Exception e) { error = e; }
                    finally { done.Set(); }
                });
                done.Wait();
                if (error != null) throw error;
            }

            public override SynchronizationContext CreateCopy() => this;
        }
    }

    public static class Time
    {
        private static double _time, _unscaledTime;

        public static float time => (float)_time;
        public static double timeAsDouble => _time;
        public static float deltaTime { get; private set; }
        public static float unscaledTime => (float)_unscaledTime;
        public static float unscaledDeltaTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float maximumDeltaTime { get; set; } = 1f / 3f;
        /// <summary>
        /// Returns the raw deltaTime. Unity's smoothDeltaTime is a smoothed average over recent
        /// frames.
        /// </summary>
        public static float smoothDeltaTime => deltaTime;
        /// <summary>
        /// Equals time and is not reset when a scene loads. Unity restarts it when a scene finishes
        /// loading.
        /// </summary>
        public static float timeSinceLevelLoad => (float)_time;
        // Simulated: the sum of the real frame times the host passed to EngineLoop.Step.
        public static float realtimeSinceStartup => (float)_unscaledTime;
        public static double realtimeSinceStartupAsDouble => _unscaledTime;
        public static int frameCount => EngineLoop.FrameCount;

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            _unscaledTime += dt;
            // The host's delta is used as given. Unity would cap deltaTime at maximumDeltaTime, so
            // a long frame advances time by at most that much.
            deltaTime = dt * timeScale;
            _time += deltaTime;
        }

        internal static void Reset()
        {
            _time = _unscaledTime = 0;
            deltaTime = unscaledDeltaTime = 0;
            timeScale = 1f;
        }
    }

    // The messages Unity calls by name, found once per type (private ones included, most derived first).
    internal sealed class Messages
    {
        private static readonly ConcurrentDictionary<Type, Messages> Cache = new ConcurrentDictionary<Type, Messages>();

        public MethodInfo Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy, OnGUI;
        public MethodInfo OnApplicationFocus, OnApplicationPause, OnApplicationQuit, OnValidate;

        public static Messages For(Type type) => Cache.GetOrAdd(type, t => new Messages(t));

        private Messages(Type type)
        {
            Awake = Find(type, "Awake", false);
            OnEnable = Find(type, "OnEnable", false);
            Start = Find(type, "Start", false);
            Update = Find(type, "Update", false);
            LateUpdate = Find(type, "LateUpdate", false);
            OnDisable = Find(type, "OnDisable", false);
            OnDestroy = Find(type, "OnDestroy", false);
            OnGUI = Find(type, "OnGUI", false);
            OnApplicationQuit = Find(type, "OnApplicationQuit", false);
            OnApplicationFocus = Find(type, "OnApplicationFocus", true);
            OnApplicationPause = Find(type, "OnApplicationPause", true);
        }

        private static MethodInfo Find(Type type, string name, bool boolArg)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
                foreach (var m in t.GetMethods(flags))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    var ps = m.GetParameters();
                    if (boolArg ? ps.Length == 1 && ps[0].ParameterType == typeof(bool) : ps.Length == 0) return m;
                }
            return null;
        }

        public static object Invoke(MethodInfo m, object target, object[] args = null)
        {
            if (m == null) return null;
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, target as Object); }
            return null;
        }
    }

    // Object registry and the order of Awake/OnEnable/Start/OnDisable/OnDestroy.
    internal static class Lifecycle
    {
        [ThreadStatic] private static GameObject _pendingOwner;
        private static readonly List<MonoBehaviour> _live = new List<MonoBehaviour>();
        private static readonly List<MonoBehaviour> _pendingStarts = new List<MonoBehaviour>();
        private static readonly List<Object> _pendingDestroy = new List<Object>();
        private static readonly List<(Object obj, float at)> _timedDestroy = new List<(Object, float)>();
        private static readonly List<MonoBehaviour> _batch = new List<MonoBehaviour>();
        private static readonly HashSet<MonoBehaviour> _batched = new HashSet<MonoBehaviour>();
        private static int _batchDepth;

        public static IEnumerable<SceneManagement.SceneData> LoadedScenes => SceneManagement.SceneManager.AllLoaded;

        public static GameObject TakePendingOwner()
        {
            var g = _pendingOwner;
            _pendingOwner = null;
            return g;
        }

        public static Component CreateComponent(Type type, GameObject owner)
        {
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
                throw new ArgumentException($"AddComponent: '{type.Name}' is not a concrete Component type");
            _pendingOwner = owner;
            try { return (Component)Activator.CreateInstance(type, true); }
            catch (TargetInvocationException e) { throw e.InnerException ?? e; }
            finally { _pendingOwner = null; }
        }

        public static RectTransform ReplaceTransform(GameObject go)
        {
            var old = go._transform;
            var rt = (RectTransform)CreateComponent(typeof(RectTransform), go);
            rt._parent = old._parent;
            rt._children.AddRange(old._children);
            foreach (var c in rt._children) c._parent = rt;
            if (old._parent != null) old._parent._children[old._parent._children.IndexOf(old)] = rt;
            rt.localPosition = old.localPosition;
            rt.localRotation = old.localRotation;
            rt.localScale = old.localScale;
            go._components[go._components.IndexOf(old)] = rt;
            go._transform = rt;
            old._destroyed = true;
            return rt;
        }

        public static void RegisterRoot(GameObject go, SceneManagement.SceneData scene = null)
        {
            scene = scene ?? SceneManagement.SceneManager.CurrentTarget;
            go._scene = scene;
            scene.roots.Add(go);
        }

        public static void UnregisterRoot(GameObject go) => go._scene?.roots.Remove(go);
        public static int RootIndex(GameObject go) => go._scene?.roots.IndexOf(go) ?? 0;

        public static void SetRootIndex(GameObject go, int index)
        {
            var roots = go._scene?.roots;
            if (roots == null) return;
            roots.Remove(go);
            roots.Insert(Mathf.Clamp(index, 0, roots.Count), go);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            // A child object is ignored without any message. Unity logs a warning that
            // DontDestroyOnLoad only works for root GameObjects.
            if (go == null || go._transform._parent != null) return;
            UnregisterRoot(go);
            RegisterRoot(go, SceneManagement.SceneManager.DontDestroyScene);
        }

        // Deferred messages: while a scene is built or a copy made, activation waits and then runs in execution order.
        public static void BeginBatch() => _batchDepth++;

        public static void EndBatch()
        {
            if (--_batchDepth > 0) return;
            var list = _batch.ToList();
            _batch.Clear();
            _batched.Clear();
            foreach (var mb in list.Select((m, i) => (m, i)).OrderBy(p => ExecutionOrder(p.m.GetType())).ThenBy(p => p.i).Select(p => p.m))
                ActivateNow(mb);
        }

        private static readonly ConcurrentDictionary<Type, int> _orders = new ConcurrentDictionary<Type, int>();

        private static int ExecutionOrder(Type t) => _orders.GetOrAdd(t, x =>
            ((DefaultExecutionOrder)Attribute.GetCustomAttribute(x, typeof(DefaultExecutionOrder), true))?.order ?? 0);

        public static void Activate(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            if (_batchDepth > 0) { if (_batched.Add(mb)) _batch.Add(mb); return; }
            ActivateNow(mb);
        }

        private static void ActivateNow(MonoBehaviour mb)
        {
            if (mb._destroyed || mb._gameObject == null || !mb._gameObject.activeInHierarchy) return;
            var msg = Messages.For(mb.GetType());
            if (!mb._awoken)
            {
                mb._awoken = true;
                _live.Add(mb);
                Messages.Invoke(msg.Awake, mb);
            }
            if (mb._enabled && !mb._onEnableCalled && !mb._destroyed && mb._gameObject.activeInHierarchy)
            {
                mb._onEnableCalled = true;
                Messages.Invoke(msg.OnEnable, mb);
                if (!mb._started && !mb._startQueued)
                {
                    mb._startQueued = true;
                    _pendingStarts.Add(mb);
                }
            }
        }

        private static void Deactivate(MonoBehaviour mb)
        {
            mb.StopAllCoroutines();
            if (!mb._onEnableCalled) return;
            mb._onEnableCalled = false;
            Messages.Invoke(Messages.For(mb.GetType()).OnDisable, mb);
        }

        public static void HierarchyActiveChanged(GameObject go, bool active)
        {
            if (active)
            {
                foreach (var g in GameObject.Walk(go, false).ToList())
                    foreach (var c in g._components.ToArray()) Activate(c);
                return;
            }
            foreach (var g in ActiveSelfSubtree(go).ToList())
                foreach (var c in g._components.ToArray())
                    if (c is MonoBehaviour mb && !mb._destroyed) Deactivate(mb);
        }

        private static IEnumerable<GameObject> ActiveSelfSubtree(GameObject go)
        {
            yield return go;
            foreach (var t in go._transform._children.ToArray())
                if (t.gameObject._activeSelf)
                    foreach (var g in ActiveSelfSubtree(t.gameObject)) yield return g;
        }

        public static void EnabledChanged(MonoBehaviour mb)
        {
            if (!mb._awoken || mb._destroyed || !mb._gameObject.activeInHierarchy) return;
            if (mb._enabled) ActivateNow(mb);
            else if (mb._onEnableCalled)
            {
                mb._onEnableCalled = false;
                Messages.Invoke(Messages.For(mb.GetType()).OnDisable, mb);
            }
        }

        public static void RunStarts()
        {
            var waiting = new List<MonoBehaviour>();
            while (_pendingStarts.Count > 0)
            {
                var now = _pendingStarts.ToList();
                _pendingStarts.Clear();
                foreach (var mb in now)
                {
                    if (mb._destroyed) continue;
                    if (!mb.isActiveAndEnabled) { waiting.Add(mb); continue; }
                    mb._started = true;
                    mb._startQueued = false;
                    if (Messages.Invoke(Messages.For(mb.GetType()).Start, mb) is IEnumerator routine) mb.StartCoroutine(routine);
                }
            }
            _pendingStarts.AddRange(waiting);
        }

        // Calls one message on every live behaviour (only started, active and enabled ones when perFrame).
        public static void Broadcast(Func<Messages, MethodInfo> pick, object[] args, bool perFrame)
        {
            // Behaviours are called in the order they woke, and DefaultExecutionOrder is not
            // applied here. That attribute only orders deferred activation in EndBatch. Unity also
            // orders Update, LateUpdate and the other per-frame messages by script execution
            // order.
            foreach (var mb in _live.ToArray())
            {
                var m = pick(Messages.For(mb.GetType()));
                if (m == null || mb._destroyed) continue;
                if (perFrame && !(mb._started && mb.isActiveAndEnabled)) continue;
                Messages.Invoke(m, mb, args);
            }
        }

        public static void ScriptableCreated(ScriptableObject so)
        {
            var msg = Messages.For(so.GetType());
            Messages.Invoke(msg.Awake, so);
            Messages.Invoke(msg.OnEnable, so);
        }

        public static void ScheduleDestroy(Object obj, float delay)
        {
            if (delay > 0f) _timedDestroy.Add((obj, Time.time + delay));
            else if (!_pendingDestroy.Contains(obj)) _pendingDestroy.Add(obj);
        }

        public static void ProcessDestroys()
        {
            for (int i = _timedDestroy.Count - 1; i >= 0; i--)
                if (_timedDestroy[i].at <= Time.time)
                {
                    ScheduleDestroy(_timedDestroy[i].obj, 0f);
                    _timedDestroy.RemoveAt(i);
                }
            while (_pendingDestroy.Count > 0)
            {
                var o = _pendingDestroy[0];
                _pendingDestroy.RemoveAt(0);
                DestroyNow(o);
            }
        }

        public static void DestroyNow(Object obj)
        {
            if (obj._destroyed) return;
            switch (obj)
            {
                case GameObject go:
                    DestroyGameObject(go);
                    break;
                case Transform _:
                    Debug.LogError("Destroying the transform component is not allowed.");
                    break;
                case Component c:
                    if (c is MonoBehaviour mb) Retire(mb);
                    c._gameObject?._components.Remove(c);
                    c._destroyed = true;
                    break;
                case ScriptableObject so:
                    var msg = Messages.For(so.GetType());
                    Messages.Invoke(msg.OnDisable, so);
                    Messages.Invoke(msg.OnDestroy, so);
                    so._destroyed = true;
                    break;
                default:
                    obj._destroyed = true;
                    break;
            }
        }

        private static void Retire(MonoBehaviour mb)
        {
            if (mb._destroyed) return;
            Deactivate(mb);
            if (mb._awoken) Messages.Invoke(Messages.For(mb.GetType()).OnDestroy, mb);
            mb._destroyed = true;
            _live.Remove(mb);
            _pendingStarts.Remove(mb);
        }

        private static void DestroyGameObject(GameObject go)
        {
            var all = GameObject.Walk(go, true).ToList();
            var behaviours = all.SelectMany(g => g._components.OfType<MonoBehaviour>()).ToList();
            foreach (var mb in behaviours) Deactivate(mb);
            foreach (var mb in behaviours) Retire(mb);
            var t = go._transform;
            if (t._parent != null) t._parent._children.Remove(t);
            else UnregisterRoot(go);
            foreach (var g in all)
            {
                foreach (var c in g._components) c._destroyed = true;
                g._destroyed = true;
            }
        }

        public static IEnumerable<Object> FindAll(Type type, bool includeInactive)
        {
            foreach (var scene in LoadedScenes.ToList())
                foreach (var root in scene.roots.ToList())
                    foreach (var g in GameObject.Walk(root, includeInactive))
                    {
                        if (type.IsInstanceOfType(g)) yield return g;
                        foreach (var c in g._components.ToArray())
                            if (type.IsInstanceOfType(c) && !c._destroyed) yield return c;
                    }
        }

        public static void Reset()
        {
            _live.Clear();
            _pendingStarts.Clear();
            _pendingDestroy.Clear();
            _timedDestroy.Clear();
            _batch.Clear();
            _batched.Clear();
            _batchDepth = 0;
            Coroutines.Reset();
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;
        public WaitForSeconds(float seconds) { Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    /// <summary>
    /// Nothing treats this instruction specially: a coroutine yielding it resumes in the next
    /// frame's ordinary tick after Update, as for null. Unity resumes it after FixedUpdate.
    /// </summary>
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private float _until = -1f;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }

        public override bool keepWaiting
        {
            get
            {
                if (_until < 0f) _until = Time.realtimeSinceStartup + waitTime;
                if (Time.realtimeSinceStartup < _until) return true;
                _until = -1f;
                return false;
            }
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> _predicate;
        public WaitUntil(Func<bool> predicate) { _predicate = predicate; }
        public override bool keepWaiting => !_predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> _predicate;
        public WaitWhile(Func<bool> predicate) { _predicate = predicate; }
        public override bool keepWaiting => _predicate();
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour Owner;
        internal readonly IEnumerator Routine;
        internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
        internal object Wait;
        internal float WaitUntilTime;
        internal int MinFrame;
        internal bool Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Owner = owner;
            Routine = routine;
            Stack.Push(routine);
        }
    }

    internal static class Coroutines
    {
        private static readonly List<Coroutine> _running = new List<Coroutine>();

        public static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine(owner, routine);
            owner._coroutines.Add(c);
            _running.Add(c);
            Advance(c);
            return c;
        }

        public static void Stop(Coroutine c)
        {
            c.Done = true;
            c.Owner?._coroutines.Remove(c);
            _running.Remove(c);
        }

        public static void Reset() => _running.Clear();

        public static void Tick(bool endOfFrame)
        {
            foreach (var c in _running.ToArray())
                if (!c.Done && Ready(c, endOfFrame)) Advance(c);
        }

        private static bool Ready(Coroutine c, bool endOfFrame)
        {
            if (c.Wait is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || Time.frameCount < c.MinFrame) return false;
            switch (c.Wait)
            {
                case WaitForSeconds _: return Time.time >= c.WaitUntilTime;
                case Coroutine other: return other.Done;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        private static void Advance(Coroutine c)
        {
            while (!c.Done)
            {
                var top = c.Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e, c.Owner);
                    Stop(c);
                    return;
                }
                if (c.Done) return;
                if (!more)
                {
                    c.Stack.Pop();
                    if (c.Stack.Count > 0) continue;
                    Stop(c);
                    // Those waiting for this one go on in the same frame.
                    foreach (var waiter in _running.ToArray())
                        if (waiter.Wait == c && !waiter.Done) Advance(waiter);
                    return;
                }
                var y = top.Current;
                if (y is IEnumerator nested) { c.Stack.Push(nested); continue; }
                c.Wait = y;
                c.MinFrame = y is WaitForEndOfFrame ? Time.frameCount : Time.frameCount + 1;
                if (y is WaitForSeconds w) c.WaitUntilTime = Time.time + w.Seconds;
                return;
            }
        }
    }
}
