/*
 * Contract for loading a referenced asset as an observable and releasing the loader's handle by
 * GUID.
 */
using System;
using UnityEngine;
using UnityEngine.AddressableAssets;

namespace Ralvevik.AddressableHandles
{
    public interface IAddressableLoader
    {
        IObservable<T> LoadAssetToMemory<T>(AssetReference reference) where T : UnityEngine.Object;
        void ReleaseOperationHandle(string assetGUID);
    }
}
