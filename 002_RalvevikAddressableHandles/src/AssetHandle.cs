/*
 * Holds one loaded asset for a caller: the constructor subscribes to the source and keeps the
 * latest value in Instance, while a load error is logged and disposes the handle. Disposing runs
 * once, ends every subscription made through the handle and reports Reference and Instance to the
 * owner's callback.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.AddressableAssets;
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.Utilities.Logging;
using Object = UnityEngine.Object;

namespace Ralvevik.AddressableHandles
{
    public sealed class AssetHandle<T> : IAssetHandle<T> where T : Object
    {
        private readonly IObservable<T> _source;
        private readonly Action<AssetReference, T> _removeReference;
        private readonly CompositeDisposable _subscribers;

        public AssetReference Reference { get; }
        public T Instance { get; private set; }
        public bool IsDisposed { get; private set; }

        public AssetHandle(Action<AssetReference, T> removeReference, IObservable<T> source, AssetReference reference)
        {
            _removeReference = removeReference.AssertNotNull();
            _source = source.AssertNotNull();
            Reference = reference.AssertNotNull();
            _subscribers = new CompositeDisposable();
            // The subscription starts the moment the handle is built, so an error that is already
            // present calls HandleError and Dispose before the constructor returns.
            _source.Subscribe(instance => { Instance = instance; }, HandleError).AddTo(_subscribers);
        }

        private void HandleError(Exception exception)
        {
            BlindLog.Error($"Failed to load asset: {Reference}. Exception message: {exception.Message}!\n\nSTACK TRACE:\n {exception.StackTrace}");
            Dispose();
        }

        public void Dispose()
        {
            if (IsDisposed)
                return;

            _subscribers.Dispose();
            _subscribers.Clear();
            // Instance is still null here if the handle is disposed before its load completes, and
            // the callback must allow for that.
            _removeReference.Invoke(Reference, Instance);

            IsDisposed = true;
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            // Outside subscriptions are added to the same group, so they end when the handle is
            // disposed.
            return _source.Subscribe(observer).AddTo(_subscribers);
        }
    }
}
