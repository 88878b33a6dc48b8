/*
 * A disposable, observable holder of one loaded asset, covariant in its asset type.
 */
using System;
using UnityEngine.AddressableAssets;

namespace Ralvevik.AddressableHandles
{
    public interface IAssetHandle<out T> : IDisposable, IObservable<T> where T : UnityEngine.Object
    {
        AssetReference Reference { get; }
        T Instance { get; }
        bool IsDisposed { get; }
    }
}
