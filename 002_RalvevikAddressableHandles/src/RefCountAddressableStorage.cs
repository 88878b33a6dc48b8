/*
 * Shares loaded assets between handles and releases the loader's handle only after a delay once
 * none are in use. TryGetAsset cancels any scheduled release for the GUID, asks the loader for the
 * asset, counts the load as pending and wraps it in an AssetHandle. A completed load adds its
 * instance to a list for that reference, and disposing a handle removes it again. A release timer
 * is started only when the list is empty and no load is pending, and when it fires it calls
 * ReleaseOperationHandle on the loader.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.Scripting;
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.Utilities.Logging;

namespace Ralvevik.AddressableHandles
{
    public class RefCountAddressableStorage<T> : IAddressableStorage<T> where T : UnityEngine.Object
    {
        private readonly IAddressableLoader _loader;
        /// <summary>
        /// Holds one entry per completed handle, so the list length is the reference count; the
        /// comparer groups references by runtime key.
        /// </summary>
        private readonly Dictionary<AssetReference, List<T>> _instances;
        /// <summary>
        /// Holds at most one release timer per GUID, and disposing a timer cancels that release.
        /// </summary>
        private readonly Dictionary<string, IDisposable> _destroyOperations;
        /// <summary>
        /// An entry exists only while its count is above zero, so ContainsKey means some load is
        /// still pending.
        /// </summary>
        private readonly Dictionary<string, int> _pendingLoads;
        private readonly TimeSpan _releaseDelay;

        [Preserve]
        public RefCountAddressableStorage(IAddressableLoader loader, float releaseDelay)
        {
            _loader = loader.AssertNotNull();
            _releaseDelay = TimeSpan.FromSeconds(releaseDelay);
            _instances = new Dictionary<AssetReference, List<T>>(new AssetReferenceComparer());
            _destroyOperations = new Dictionary<string, IDisposable>();
            _pendingLoads = new Dictionary<string, int>();
        }

        public bool TryGetAsset(AssetReference reference, out IAssetHandle<T> assetHandle)
        {
            // A request made during the delay cancels the timer, so the loader's cached handle is
            // reused.
            if (_destroyOperations.TryGetValue(reference.AssetGUID, out var scheduledOperation))
            {
                scheduledOperation.Dispose();
                _destroyOperations.Remove(reference.AssetGUID);
            }
            
            var source = _loader.LoadAssetToMemory<T>(reference);
            try
            {
                IDisposable loadingSubscription = null;
                var loadingPending = true;
                // The count is raised before the handle exists because its constructor can fail
                // and dispose at once, and EndPendingLoad then needs a count to undo.
                ChangePendingLoads(reference.AssetGUID, 1);
                // The load stops counting as pending once it completes or its holder is disposed, whichever comes first.
                void EndPendingLoad()
                {
                    if (loadingPending)
                    {
                        loadingPending = false;
                        ChangePendingLoads(reference.AssetGUID, -1);
                    }
                }
                assetHandle = new AssetHandle<T>((assetReference, assetInstance) =>
                {
                    // This subscription may still be null if disposal happens inside the
                    // constructor; cancelling it keeps a late result from adding an instance after
                    // disposal.
                    loadingSubscription?.Dispose();
                    EndPendingLoad();
                    RemoveAssetReference(assetReference, assetInstance);
                }, source, reference);
                // An out parameter cannot be captured by a lambda, so a local copy is used.
                var loadingHandle = assetHandle;
                // Each handle records its own entry: two handles for one asset give a list of two,
                // and disposing one leaves one, so no release is scheduled.
                loadingSubscription = source.Subscribe(instance =>
                {
                    EndPendingLoad();
                    OnLoadingCompleted(loadingHandle, instance);
                });
                return true;
            }
            catch
            {
                BlindLog.Error($"Couldn't get the asset handle for reference: {reference}!");
                assetHandle = new NullAssetHandle<T>();
                return false;
            }
        }

        private void OnLoadingCompleted(IAssetHandle<T> handle, T instance)
        {
            if (!_instances.TryGetValue(handle.Reference, out var instances))
            {
                instances = new List<T>();
                _instances.Add(handle.Reference, instances);
            }

            // The same object may appear several times, and List.Remove drops only one occurrence.
            instances.Add(instance);
        }

        private void RemoveAssetReference(AssetReference reference, T instance)
        {
            var shouldReleaseHandle = true;
            if (_instances.TryGetValue(reference, out var instances))
            {
                // A null instance means the handle was disposed before its load finished, so there
                // is nothing to remove.
                if (instance != null)
                {
                    instances.Remove(instance);
                }

                // With no list yet, the holder released before its load finished, so release is
                // scheduled unless other loads are still pending.
                shouldReleaseHandle = instances.Count <= 0;
            }

            // Pending loads block release because they still depend on the loader's handle.
            shouldReleaseHandle = shouldReleaseHandle && !_pendingLoads.ContainsKey(reference.AssetGUID);

            // An existing timer is left alone so that no second release is stacked.
            if (shouldReleaseHandle && !_destroyOperations.ContainsKey(reference.AssetGUID))
            {
                // The timer fires once after the delay, for example 2.5 seconds when 2.5 is passed
                // to the constructor.
                var releaseOperation = Observable.Timer(_releaseDelay).Subscribe(_ => ReleaseHandle(reference));
                _destroyOperations.Add(reference.AssetGUID, releaseOperation);
            }
        }

        private void ChangePendingLoads(string guid, int delta)
        {
            // A missing GUID leaves count at zero, so the first +1 stores 1, and a later -1 brings
            // it to 0 and removes the entry.
            _pendingLoads.TryGetValue(guid, out var count);
            count += delta;
            if (count > 0)
            {
                _pendingLoads[guid] = count;
            }
            else
            {
                _pendingLoads.Remove(guid);
            }
        }

        private void ReleaseHandle(AssetReference reference)
        {
            // The timer entry is removed first so that a later request finds no stale operation to
            // cancel.
            _destroyOperations.Remove(reference.AssetGUID);
            _loader.ReleaseOperationHandle(reference.AssetGUID);
        }
    }
}
