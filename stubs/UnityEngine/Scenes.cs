// Stand-in for UnityEngine.SceneManagement and AsyncOperation: scenes are what the host registered
// (SceneManager.Register), loaded and unloaded by the frame loop one frame after the request.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        private static readonly List<AsyncOperation> _pending = new List<AsyncOperation>();
        private readonly Func<AsyncOperation, bool> _tick;
        private Action<AsyncOperation> _completed;
        internal int StartFrame;

        public AsyncOperation() : this(null) { }

        internal AsyncOperation(Func<AsyncOperation, bool> tick)
        {
            _tick = tick;
            StartFrame = Time.frameCount + 1;
            if (tick != null) lock (_pending) _pending.Add(this);
        }

        public bool isDone { get; private set; }
        public float progress { get; internal set; }
        public int priority { get; set; }
        public bool allowSceneActivation { get; set; } = true;

        public event Action<AsyncOperation> completed
        {
            add
            {
                if (isDone) value?.Invoke(this);
                else _completed += value;
            }
            remove => _completed -= value;
        }

        internal void Complete()
        {
            if (isDone) return;
            progress = 1f;
            isDone = true;
            lock (_pending) _pending.Remove(this);
            var c = _completed;
            _completed = null;
            try { c?.Invoke(this); }
            catch (Exception e) { Debug.LogException(e); }
        }

        // Each frame after Update: operations started on an earlier frame make progress or complete.
        internal static void TickAll()
        {
            AsyncOperation[] now;
            lock (_pending) now = _pending.ToArray();
            foreach (var op in now)
            {
                if (op.isDone || Time.frameCount < op.StartFrame) continue;
                bool done;
                try { done = op._tick(op); }
                catch (Exception e) { Debug.LogException(e); done = true; }
                if (done) op.Complete();
            }
        }

        internal static void ResetAll()
        {
            lock (_pending) _pending.Clear();
        }

        public Awaiter GetAwaiter() => new Awaiter(this);

        public readonly struct Awaiter : INotifyCompletion
        {
            private readonly AsyncOperation _op;
            public Awaiter(AsyncOperation op) { _op = op; }
            public bool IsCompleted => _op.isDone;
            public void OnCompleted(Action continuation) => _op.completed += _ => continuation();
            public void GetResult() { }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    [Flags]
    public enum UnloadSceneOptions { None = 0, UnloadAllEmbeddedSceneObjects = 1 }

    internal sealed class SceneData
    {
        private static int _nextHandle;
        public readonly int handle = ++_nextHandle;
        public readonly string name;
        public readonly List<GameObject> roots = new List<GameObject>();
        public bool isLoaded, isPrefabSpace;
        public int buildIndex;

        public SceneData(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
    }

    public struct Scene : IEquatable<Scene>
    {
        internal readonly SceneData _data;

        internal Scene(SceneData data) { _data = data; }

        public int handle => _data?.handle ?? 0;
        public string name => _data?.name;
        /// <summary>
        /// The path is always built from the name under Assets/Scenes in this stub, whereas Unity
        /// returns the scene's actual asset path.
        /// </summary>
        public string path => _data == null ? "" : "Assets/Scenes/" + _data.name + ".unity";
        public int buildIndex => _data?.buildIndex ?? -1;
        public bool isLoaded => _data != null && _data.isLoaded;
        public bool isDirty => false;
        public int rootCount => _data?.roots.Count ?? 0;
        public bool IsValid() => _data != null;

        /// <summary>
        /// An invalid scene gives an empty array here, and a registered but unloaded scene still
        /// lists its roots; Unity throws an ArgumentException for a scene that is not loaded.
        /// </summary>
        public GameObject[] GetRootGameObjects() => _data?.roots.Where(g => !g._destroyed).ToArray() ?? new GameObject[0];

        public void GetRootGameObjects(List<GameObject> rootGameObjects)
        {
            rootGameObjects.Clear();
            rootGameObjects.AddRange(GetRootGameObjects());
        }

        public PhysicsScene GetPhysicsScene() => new PhysicsScene(_data);

        public static bool operator ==(Scene a, Scene b) => a._data == b._data;
        public static bool operator !=(Scene a, Scene b) => a._data != b._data;
        public bool Equals(Scene o) => _data == o._data;
        public override bool Equals(object o) => o is Scene s && Equals(s);
        public override int GetHashCode() => handle;
        public override string ToString() => name ?? "(invalid scene)";
    }

    public static class SceneManager
    {
        private static readonly Dictionary<string, (int index, Action<Scene> build)> _registry = new Dictionary<string, (int, Action<Scene>)>();
        private static readonly List<SceneData> _loaded = new List<SceneData>();
        private static SceneData _active, _building, _dontDestroy, _prefabs;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        // Host: what a scene holds. `build` creates its GameObjects; their Awake/OnEnable run after it returns.
        public static void Register(string sceneName, Action<Scene> build)
        {
            EngineLoop.EnsureBound();
            // Registering a name again keeps its first build index and only replaces the build
            // callback; in Unity, build indexes come from the build settings.
            int index = _registry.TryGetValue(sceneName, out var old) ? old.index : _registry.Count;
            _registry[sceneName] = (index, build);
        }

        public static int sceneCount => _loaded.Count;
        public static int sceneCountInBuildSettings => _registry.Count;

        internal static IEnumerable<SceneData> AllLoaded => _dontDestroy == null ? _loaded : _loaded.Append(_dontDestroy);

        internal static SceneData PrefabSpace => _prefabs ??= new SceneData("PrefabAssets", -1) { isPrefabSpace = true };

        internal static SceneData DontDestroyScene => _dontDestroy ??= new SceneData("DontDestroyOnLoad", -1) { isLoaded = true };

        // Where a new GameObject lands: the scene being built, else the active scene (made if there is none).
        internal static SceneData CurrentTarget
        {
            get
            {
                if (_building != null) return _building;
                if (_active == null)
                {
                    _active = new SceneData("Untitled", -1) { isLoaded = true };
                    _loaded.Add(_active);
                }
                return _active;
            }
        }

        public static Scene GetActiveScene() => new Scene(CurrentTargetActive());
        private static SceneData CurrentTargetActive() => _active ?? CurrentTarget;
        public static Scene GetSceneAt(int index) => new Scene(_loaded[index]);
        /// <summary>
        /// Only an exact name match counts in this stub; Unity also accepts a scene path or the
        /// last part of one.
        /// </summary>
        public static Scene GetSceneByName(string name) => new Scene(_loaded.FirstOrDefault(s => s.name == name));
        public static Scene GetSceneByBuildIndex(int index) => new Scene(_loaded.FirstOrDefault(s => s.buildIndex == index));

        public static bool SetActiveScene(Scene scene)
        {
            if (scene._data == null || !scene._data.isLoaded || !_loaded.Contains(scene._data)) return false;
            var old = _active;
            _active = scene._data;
            if (old != _active) activeSceneChanged?.Invoke(new Scene(old), scene);
            return true;
        }

        public static void MoveGameObjectToScene(GameObject go, Scene scene)
        {
            if (go == null || scene._data == null || !scene._data.isLoaded && scene._data != _building) { Debug.LogError("MoveGameObjectToScene: invalid GameObject or scene"); return; }
            if (go.transform.parent != null) { Debug.LogError("Gameobject is not a root in a scene"); return; }
            Lifecycle.UnregisterRoot(go);
            Lifecycle.RegisterRoot(go, scene._data);
        }

        // Loads at once (host convenience); Unity's own LoadScene would finish on the next frame.
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (Check(sceneName)) Load(sceneName, mode);
        }

        /// <summary>
        /// On its first tick, one frame after the call, progress jumps straight from 0 to 0.9 and
        /// the whole scene is built in that same frame; Unity advances progress over several frames
        /// while it loads.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (!Check(sceneName)) return null;
            return new AsyncOperation(op =>
            {
                op.progress = Math.Max(op.progress, 0.9f);
                if (!op.allowSceneActivation) return false;
                Load(sceneName, mode);
                return true;
            });
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName) => UnloadSceneAsync(GetSceneByName(sceneName));
        /// <summary>
        /// The options argument is ignored in these overloads, so UnloadAllEmbeddedSceneObjects has
        /// no effect here, unlike Unity.
        /// </summary>
        public static AsyncOperation UnloadSceneAsync(string sceneName, UnloadSceneOptions options) => UnloadSceneAsync(GetSceneByName(sceneName));
        public static AsyncOperation UnloadSceneAsync(Scene scene, UnloadSceneOptions options) => UnloadSceneAsync(scene);

        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            var data = scene._data;
            if (data == null || !data.isLoaded || !_loaded.Contains(data))
            {
                Debug.LogError("Scene to unload is invalid");
                return null;
            }
            if (_loaded.Count(s => s.isLoaded) <= 1)
            {
                Debug.LogWarning("Unloading the last loaded scene " + data.name + ", is not supported.");
                return null;
            }
            return new AsyncOperation(_ =>
            {
                Unload(data);
                return true;
            });
        }

        private static bool Check(string sceneName)
        {
            // Only registered names pass this check; Unity also finds a scene by its path in the
            // build settings.
            if (sceneName != null && _registry.ContainsKey(sceneName)) return true;
            Debug.LogError($"Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
            return false;
        }

        private static void Load(string sceneName, LoadSceneMode mode)
        {
            EngineLoop.EnsureBound();
            var (index, build) = _registry[sceneName];
            if (mode == LoadSceneMode.Single)
                foreach (var s in _loaded.ToList()) Unload(s);
            var data = new SceneData(sceneName, index);
            _loaded.Add(data);
            if (mode == LoadSceneMode.Single || _active == null) _active = data;
            var previous = _building;
            _building = data;
            Lifecycle.BeginBatch();
            try { build?.Invoke(new Scene(data)); }
            catch (Exception e) { Debug.LogException(e); }
            finally
            {
                _building = previous;
                data.isLoaded = true;
                Lifecycle.EndBatch();
            }
            sceneLoaded?.Invoke(new Scene(data), mode);
        }

        private static void Unload(SceneData data)
        {
            if (!_loaded.Contains(data)) return;
            // As in Unity, objects flagged DontSave are no part of the scene and outlive it.
            foreach (var root in data.roots.ToList())
                if ((root.hideFlags & HideFlags.DontSaveInBuild) != 0) Lifecycle.DontDestroyOnLoad(root);
                else Lifecycle.DestroyNow(root);
            data.isLoaded = false;
            _loaded.Remove(data);
            if (_active == data) _active = _loaded.FirstOrDefault();
            sceneUnloaded?.Invoke(new Scene(data));
        }

        internal static void ResetAll()
        {
            foreach (var s in AllLoaded.Append(PrefabSpace).ToList())
                foreach (var root in s.roots.ToList())
                    try { Lifecycle.DestroyNow(root); }
                    catch (Exception e) { Debug.LogException(e); }
            _loaded.Clear();
            _active = _building = _dontDestroy = _prefabs = null;
        }
    }
}
