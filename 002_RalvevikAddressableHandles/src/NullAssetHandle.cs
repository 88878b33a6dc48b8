using System;
using UnityEngine;
using UnityEngine.AddressableAssets;

namespace Ralvevik.AddressableHandles
{
    /// <summary>
    /// Stands in when no real handle could be made; it is always disposed and never yields a value.
    /// </summary>
    public sealed class NullAssetHandle<T> : IAssetHandle<T> where T : UnityEngine.Object
    {
        public AssetReference Reference { get; }
        public T Instance { get; }
        public bool IsDisposed => true;
        
        public void Dispose() { }

        /// <summary>
        /// Returns itself as the subscription, whose disposal does nothing, and never calls the
        /// observer.
        /// </summary>
        public IDisposable Subscribe(IObserver<T> observer) => this;
    }
}
