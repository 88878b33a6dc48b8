using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.Scripting;
using UniRx;
using Evdarel.Utilities.Logging;

namespace Ralvevik.AddressableHandles
{
    /// <summary>
    /// Loads each asset once per GUID and keeps its handle until released, so repeat requests share
    /// one load.
    /// </summary>
    public sealed class AddressableLoader : IAddressableLoader
    {
        private readonly Dictionary<string, AsyncOperationHandle> _operationHandles;
        private readonly AsyncOperationHandle _initHandle;

        [Preserve]
        public AddressableLoader()
        {
            _operationHandles = new Dictionary<string, AsyncOperationHandle>();

            // Initialization starts at construction; loads requested before it finishes wait for
            // its completion.
            _initHandle = Addressables.InitializeAsync();
        }

        public IObservable<T> LoadAssetToMemory<T>(AssetReference reference) where T : UnityEngine.Object
        {
            // Before init completes, the request is retried once init fires; First ends the stream
            // after that single retry result.
            if (!_initHandle.IsDone)
            {
                //If the handle hasn't been initialized recursively attempt to load the asset handle once the init handle is done
                return Observable.FromEvent<AsyncOperationHandle>(eventHandler => _initHandle.Completed += eventHandler, eventHandler => { })
                    .ObserveOnMainThread()
                    .SelectMany<AsyncOperationHandle, T>(initHandle => LoadAssetToMemory<T>(reference))
                    .First();
            }
            //If there is an existing handle make sure it is complete or return the completion
            if (_operationHandles.TryGetValue(reference.AssetGUID, out AsyncOperationHandle operationHandleValue))
            {
                // A pending handle is awaited through its task; a finished one returns its cached
                // result at once, or its error if the load failed.
                return !operationHandleValue.IsDone ? operationHandleValue.Convert<T>().Task.ToObservable()
                    : operationHandleValue.Status == AsyncOperationStatus.Failed ? Observable.Throw<T>(operationHandleValue.OperationException ?? new Exception($"Couldn't load: {reference.AssetGUID}"))
                    : Observable.Return(operationHandleValue.Convert<T>().Result);
            }
            //Otherwise generate a new handle for the task and return the completion
            try
            {
                var operationHandle = reference.LoadAssetAsync<T>();
                // Add throws on a duplicate GUID, but the lookup above means this only runs for
                // GUIDs not yet stored.
                _operationHandles.Add(reference.AssetGUID, operationHandle);
                return operationHandle.Task.ToObservable().ObserveOnMainThread();
            }
            catch (Exception exception)
            {
                BlindLog.Error($"Couldn't load: {reference.SubObjectName}. Error message: {exception.Message}!\n\nSTACK TRACE:\n {exception.StackTrace}");
                // The failure goes to the subscriber as an error instead of throwing from this
                // method.
                return Observable.Throw<T>(exception);
            }
        }

        /// <summary>
        /// Unknown GUIDs are ignored, so releasing twice does nothing.
        /// </summary>
        public void ReleaseOperationHandle(string assetGUID)
        {
            if (!_operationHandles.TryGetValue(assetGUID, out AsyncOperationHandle operationHandle))
                return;

            // Releasing an invalid handle would fail, but its entry is still removed so a later
            // request loads again.
            if (operationHandle.IsValid())
            {
                Addressables.Release(operationHandle);
            }

            _operationHandles.Remove(assetGUID);
        }
    }
}
