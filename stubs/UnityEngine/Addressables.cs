// Stand-in for Unity Addressables: assets the host registered under a key (Addressables.Register), handed out by
// operations that complete on the next frame; AssetReference keys are their GUIDs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine.AddressableAssets.ResourceLocators;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public enum AsyncOperationStatus { None, Succeeded, Failed }

    internal sealed class HandleOp
    {
        public object Result;
        public AsyncOperationStatus Status;
        public bool IsDone, Released;
        public Exception Error;
        public readonly TaskCompletionSource<object> Tcs = new TaskCompletionSource<object>();
        public Action<AsyncOperationHandle> Completed;
        public string DebugName;

        public HandleOp(string name, Func<object> produce)
        {
            DebugName = name;
            new UnityEngine.AsyncOperation(_ =>
            {
                try
                {
                    Result = produce();
                    Status = AsyncOperationStatus.Succeeded;
                }
                catch (Exception e)
                {
                    Error = e;
                    Status = AsyncOperationStatus.Failed;
                    Debug.LogException(e);
                }
                IsDone = true;
                if (Status == AsyncOperationStatus.Succeeded) Tcs.TrySetResult(Result);
                else Tcs.TrySetResult(null);
                var c = Completed;
                Completed = null;
                c?.Invoke(new AsyncOperationHandle(this));
                return true;
            });
        }

        public void OnCompleted(Action<AsyncOperationHandle> a)
        {
            // A callback added after the operation has finished runs at once, inside the add, in
            // this stub; Addressables defers it to a later update instead.
            if (IsDone) a(new AsyncOperationHandle(this));
            else Completed += a;
        }
    }

    public struct AsyncOperationHandle : IEnumerator, IEquatable<AsyncOperationHandle>
    {
        internal readonly HandleOp Op;
        internal AsyncOperationHandle(HandleOp op) { Op = op; }

        /// <summary>
        /// A default or released handle gives null and None, or the old values, here, whereas
        /// Addressables throws when Result or Status is read from an invalid handle.
        /// </summary>
        public object Result => Op?.Result;
        public bool IsDone => Op != null && Op.IsDone;
        public AsyncOperationStatus Status => Op?.Status ?? AsyncOperationStatus.None;
        public Exception OperationException => Op?.Error;
        public float PercentComplete => IsDone ? 1f : 0f;
        public string DebugName => Op?.DebugName;
        public Task<object> Task => Op.Tcs.Task;
        public bool IsValid() => Op != null && !Op.Released;

        public event Action<AsyncOperationHandle> Completed
        {
            add => Op.OnCompleted(value);
            remove => Op.Completed -= value;
        }

        public AsyncOperationHandle<T> Convert<T>() => new AsyncOperationHandle<T>(Op);
        /// <summary>
        /// Returns Result as it stands, which is null while the operation is pending, whereas
        /// Addressables' WaitForCompletion blocks until the operation finishes.
        /// </summary>
        public object WaitForCompletion() => Result;

        object IEnumerator.Current => null;
        bool IEnumerator.MoveNext() => !IsDone;
        void IEnumerator.Reset() { }

        public bool Equals(AsyncOperationHandle o) => Op == o.Op;
        public override bool Equals(object o) => o is AsyncOperationHandle h && Equals(h);
        public override int GetHashCode() => Op?.GetHashCode() ?? 0;
    }

    public struct AsyncOperationHandle<TObject> : IEnumerator, IEquatable<AsyncOperationHandle<TObject>>
    {
        internal readonly HandleOp Op;
        internal AsyncOperationHandle(HandleOp op) { Op = op; }

        public TObject Result => Op?.Result is TObject t ? t : default;
        public bool IsDone => Op != null && Op.IsDone;
        public AsyncOperationStatus Status => Op?.Status ?? AsyncOperationStatus.None;
        public Exception OperationException => Op?.Error;
        public float PercentComplete => IsDone ? 1f : 0f;
        public string DebugName => Op?.DebugName;
        public bool IsValid() => Op != null && !Op.Released;

        public Task<TObject> Task
        {
            get
            {
                var op = Op;
                return op.Tcs.Task.ContinueWith(t => op.Result is TObject r ? r : default,
                    System.Threading.CancellationToken.None, TaskContinuationOptions.ExecuteSynchronously, TaskScheduler.Default);
            }
        }

        public event Action<AsyncOperationHandle<TObject>> Completed
        {
            add { var v = value; Op.OnCompleted(h => v(new AsyncOperationHandle<TObject>(h.Op))); }
            // Removing a handler does nothing in this stub, so it still runs on completion;
            // Addressables removes it.
            remove { }
        }

        /// <summary>
        /// Returns default while the operation is pending instead of blocking until it finishes as
        /// Addressables does.
        /// </summary>
        public TObject WaitForCompletion() => Result;
        public static implicit operator AsyncOperationHandle(AsyncOperationHandle<TObject> h) => new AsyncOperationHandle(h.Op);

        object IEnumerator.Current => null;
        bool IEnumerator.MoveNext() => !IsDone;
        void IEnumerator.Reset() { }

        public bool Equals(AsyncOperationHandle<TObject> o) => Op == o.Op;
        public override bool Equals(object o) => o is AsyncOperationHandle<TObject> h && Equals(h);
        public override int GetHashCode() => Op?.GetHashCode() ?? 0;
    }
}

namespace UnityEngine.AddressableAssets.ResourceLocators
{
    public interface IResourceLocator
    {
        string LocatorId { get; }
        IEnumerable<object> Keys { get; }
    }
}

namespace UnityEngine.AddressableAssets
{
    public class InvalidKeyException : Exception
    {
        public object Key { get; }
        public InvalidKeyException(object key) : base($"No Location found for Key={key}") { Key = key; }
    }

    public static class Addressables
    {
        private static readonly Dictionary<object, Object> _assets = new Dictionary<object, Object>();

        // Host: the asset a key (an address or an AssetReference GUID) loads.
        public static void Register(object key, Object asset) => _assets[Normalize(key)] = asset;

        private static object Normalize(object key) => key is AssetReference r ? r.RuntimeKey : key;

        internal static void ResetAll() => _assets.Clear();

        private sealed class Locator : IResourceLocator
        {
            public string LocatorId => "HostRegistry";
            public IEnumerable<object> Keys => _assets.Keys;
        }

        public static AsyncOperationHandle<IResourceLocator> InitializeAsync()
            => new AsyncOperationHandle<IResourceLocator>(new HandleOp("InitializeAsync", () => new Locator()));

        public static AsyncOperationHandle<TObject> LoadAssetAsync<TObject>(object key)
        {
            var k = Normalize(key);
            return new AsyncOperationHandle<TObject>(new HandleOp($"LoadAssetAsync({k})", () => Find<TObject>(k)));
        }

        private static object Find<TObject>(object key)
        {
            if (key == null || !_assets.TryGetValue(key, out var asset) || asset == null) throw new InvalidKeyException(key);
            if (asset is TObject) return asset;
            if (asset is GameObject go && go.GetComponent(typeof(TObject)) is Component c) return c;
            throw new InvalidKeyException(key);
        }

        public static AsyncOperationHandle<GameObject> InstantiateAsync(object key, Transform parent = null, bool instantiateInWorldSpace = false)
        {
            var k = Normalize(key);
            return new AsyncOperationHandle<GameObject>(new HandleOp($"InstantiateAsync({k})",
                () => Object.Instantiate((GameObject)Find<GameObject>(k), parent, instantiateInWorldSpace)));
        }

        public static void Release(AsyncOperationHandle handle)
        {
            if (handle.Op != null) handle.Op.Released = true;
        }

        public static void Release<TObject>(AsyncOperationHandle<TObject> handle) => Release((AsyncOperationHandle)handle);
        /// <summary>
        /// The object is ignored here, unlike Addressables, which finds and releases the handle
        /// that loaded it.
        /// </summary>
        public static void Release<TObject>(TObject obj) { }

        public static bool ReleaseInstance(GameObject instance)
        {
            // Any non-null GameObject is destroyed and true is returned, whether or not
            // InstantiateAsync made it; Addressables returns false for an instance it did not
            // create.
            if (instance == null) return false;
            Object.Destroy(instance);
            return true;
        }
    }

    [Serializable]
    public class AssetReference : IKeyEvaluator
    {
        [SerializeField] private string m_AssetGUID = "";
        [SerializeField] private string m_SubObjectName;

        public AssetReference() { }
        public AssetReference(string guid) { m_AssetGUID = guid ?? ""; }

        public string AssetGUID => m_AssetGUID;
        public string SubObjectName { get => m_SubObjectName; set => m_SubObjectName = value; }
        public virtual object RuntimeKey => string.IsNullOrEmpty(m_SubObjectName) ? m_AssetGUID : $"{m_AssetGUID}[{m_SubObjectName}]";
        public AsyncOperationHandle OperationHandle { get; private set; }
        public Object Asset => OperationHandle.IsValid() ? OperationHandle.Result as Object : null;
        public bool IsDone => OperationHandle.IsDone;
        public bool IsValid() => OperationHandle.IsValid();
        public virtual bool RuntimeKeyIsValid() => !string.IsNullOrEmpty(m_AssetGUID);

        public virtual AsyncOperationHandle<TObject> LoadAssetAsync<TObject>()
        {
            // Loading again silently replaces OperationHandle in this stub; Addressables logs an
            // error when the reference already holds a valid handle.
            var h = Addressables.LoadAssetAsync<TObject>(RuntimeKey);
            OperationHandle = h;
            return h;
        }

        public virtual AsyncOperationHandle<GameObject> InstantiateAsync(Transform parent = null, bool instantiateInWorldSpace = false)
            => Addressables.InstantiateAsync(RuntimeKey, parent, instantiateInWorldSpace);

        public virtual void ReleaseAsset()
        {
            if (OperationHandle.IsValid()) Addressables.Release(OperationHandle);
            OperationHandle = default;
        }

        public virtual void ReleaseInstance(GameObject obj) => Addressables.ReleaseInstance(obj);
        public override string ToString() => "[" + m_AssetGUID + "]";
    }

    public interface IKeyEvaluator
    {
        object RuntimeKey { get; }
        bool RuntimeKeyIsValid();
    }

    [Serializable]
    public class AssetReferenceT<TObject> : AssetReference where TObject : Object
    {
        public AssetReferenceT(string guid) : base(guid) { }
        public virtual AsyncOperationHandle<TObject> LoadAssetAsync() => LoadAssetAsync<TObject>();
        public virtual bool ValidateAsset(Object obj) => obj is TObject;
    }

    [Serializable]
    public class AssetReferenceGameObject : AssetReferenceT<GameObject>
    {
        public AssetReferenceGameObject(string guid) : base(guid) { }
    }
}
