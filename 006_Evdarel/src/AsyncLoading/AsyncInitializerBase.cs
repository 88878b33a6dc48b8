/*
 * Base for a Zenject-driven startup sequence. On Initialize it awaits each IAsyncInitializable
 * from GetInitializationOrder one after another, then calls every injected ILateInitializable.
 * Progress across the whole sequence is exposed as an observable.
 */
using System;
using System.Collections.Generic;
using Ralvevik.BlindUtilities.DebugUtilities;
using UniRx;
using Zenject;

namespace Evdarel.AsyncLoading
{
    public abstract class AsyncInitializerBase : IInitializable, ILoadingProgress, IDisposable
    {
        private readonly ILateInitializable[] _lateInitializables;

        private IDisposable _disposable;

        protected AsyncInitializerBase(ILateInitializable[] lateInitializables)
        {
            _lateInitializables = lateInitializables.AssertNotNull();
        }

        protected abstract IReadOnlyList<IAsyncInitializable> GetInitializationOrder();

        /// <summary>
        /// Null until Initialize runs, so anything subscribing must do so after that call.
        /// </summary>
        public IObservable<float> Progress { get; private set; }

        public async void Initialize()
        {
            IReadOnlyList<IAsyncInitializable> initializationOrder = GetInitializationOrder();
            var progressReactiveProperty = new ProgressReactiveProperty(initializationOrder);
            Progress = progressReactiveProperty;
            _disposable = progressReactiveProperty;

            for (int i = 0; i < initializationOrder.Count; i++)
            {
                IAsyncInitializable initializable = initializationOrder[i];

                Result result = await initializable.InitializeAsync();
                // A failed step is only logged; the loop goes on to the next step and the late
                // initializers still run.
                result.HandleError($"Failed to initialize {initializable.GetType()}");
            }

            for (int i = 0; i < _lateInitializables.Length; i++)
                _lateInitializables[i].Initialize();
        }

        public void Dispose()
        {
            // Disposes the progress property's subscriptions; does nothing if Initialize never
            // ran.
            _disposable?.Dispose();
        }
    }
}
