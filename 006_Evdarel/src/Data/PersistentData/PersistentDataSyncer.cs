/*
 * Loads and saves every registered persistent data container through an IO backend and a byte
 * converter. On initialization it reads all containers in parallel and hands each manager its
 * decoded data. After that it listens to manager events and writes or deletes containers in
 * response. A single-slot semaphore runs loading, queued saves and removals one at a time, and the
 * synchronizing flag is raised while each one waits and runs. Per-container dictionaries merge
 * repeated requests that arrive before a pending operation starts.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Evdarel.AsyncLoading;
using Evdarel.Data.PersistentData.Converters;
using Evdarel.Data.PersistentData.IO;
using Evdarel.Data.PersistentData.Managers;
using Evdarel.Utilities.Logging;
using JetBrains.Annotations;
using UniRx;
using static Ralvevik.BlindUtilities.DebugUtilities.BlindAssertions;

namespace Evdarel.Data.PersistentData {
    [UsedImplicitly]
    public sealed class PersistentDataSyncer : IDataSynchronizationMonitor, IAsyncInitializable, IDisposable {
        private readonly IReadOnlyList<PersistentDataManager> _dataManagers;
        private readonly IPersistentDataIO _io;
        private readonly IPersistentDataConverter _converter;
        private readonly BoolReactiveProperty _isSynchronizing;
        private readonly FloatReactiveProperty _initializationProgress;
        /// <summary>
        /// Maps ContainerId to its manager, so event handlers, which receive only the id, can find
        /// the manager.
        /// </summary>
        private readonly Dictionary<string, PersistentDataManager> _managersLookup;
        private readonly SemaphoreSlim _semaphore;
        /// <summary>
        /// Holds containers whose asynchronous save is queued but has not yet entered the
        /// semaphore; while an entry is present, no second save is queued for that container.
        /// </summary>
        private readonly ConcurrentDictionary<string, PersistentDataManager> _waitingForSaving;
        private readonly ConcurrentDictionary<string, PersistentDataManager> _waitingForRemoval;

        public IReadOnlyReactiveProperty<float> Progress => _initializationProgress;

        public PersistentDataSyncer(PersistentDataManager[] dataManagers, IPersistentDataIO io, IPersistentDataConverter converter) {
            _io = AssertNotNull(io);
            _converter = AssertNotNull(converter);
            _dataManagers = AssertNotNull(dataManagers);
            _isSynchronizing = new BoolReactiveProperty();
            _initializationProgress = new FloatReactiveProperty();
            _managersLookup = new Dictionary<string, PersistentDataManager>();
            _semaphore = new SemaphoreSlim(1, 1);
            _waitingForSaving = new ConcurrentDictionary<string, PersistentDataManager>();
            _waitingForRemoval = new ConcurrentDictionary<string, PersistentDataManager>();
            InitLookup();
        }
        
        public Task<Result> InitializeAsync() => LoadAllData();

        private void InitLookup() {
            for (var i = 0; i < _dataManagers.Count; i++) {
                PersistentDataManager dataManager = _dataManagers[i];
                string id = dataManager.ContainerId;

                // Ids key both the lookup and storage, so a duplicate throws during construction
                // before any events are subscribed for it.
                if (_managersLookup.ContainsKey(id)) {
                    throw new ArgumentException("Duplicated container ids: " + id + "!");
                }

                _managersLookup.Add(id, dataManager);
                dataManager.DataModified += OnDataModified;
                dataManager.PriorityDataModified += OnPriorityDataModified;
                dataManager.DataRemovalRequested += OnDataRemovalRequested;
            }
        }

        /// <summary>
        /// Delivered on the main thread because the flag can be changed from a thread-pool
        /// continuation after ConfigureAwait(false).
        /// </summary>
        public IObservable<bool> ObserveIsSynchronizing() => _isSynchronizing.ObserveOnMainThread();

        /// <summary>
        /// Removes exactly the three subscriptions InitLookup added to each manager.
        /// </summary>
        public void Dispose() {
            foreach (PersistentDataManager dataManager in _managersLookup.Values) {
                dataManager.DataModified -= OnDataModified;
                dataManager.PriorityDataModified -= OnPriorityDataModified;
                dataManager.DataRemovalRequested -= OnDataRemovalRequested;
            }
        }

        private async Task<Result> LoadAllData() {
            using (await BeginAsyncScope()) {
                Task<Result<byte[]>>[] tasks = new Task<Result<byte[]>>[_dataManagers.Count];
                for (var i = 0; i < _dataManagers.Count; i++) {
                    tasks[i] = _io.ReadDataAsync(_dataManagers[i].ContainerId);
                }
                // Task.WhenAll keeps results in task order, so results[i] belongs to
                // _dataManagers[i]; ConfigureAwait(false) lets the rest run on a thread-pool
                // thread.
                Result<byte[]>[] results = await Task.WhenAll(tasks).ConfigureAwait(false);
                for (var i = 0; i < results.Length; i++) {
                    Result<byte[]> result = results[i];
                    string id = _dataManagers[i].ContainerId;
                    // After an error or a NotFound result the data stays null and null is assigned
                    // to the manager; only a successful read is converted using the manager's
                    // DataType.
                    IPersistentData data = null;
                    switch (result.Status) {
                        case Status.Error:
                            result.HandleError($"Error occured while loading data from {id} container. Will try to initialize it with empty data");
                            break;
                        
                        case Status.NotFound:
                            BlindLog.Info($"Data for {id} container was not found. Initializing it empty");
                            break;
                        
                        default:
                            data = _converter.ConvertFromBytes(result.Value, _dataManagers[i].DataType);
                            break;
                    }
                    
                    _dataManagers[i].Data = data;
                }
                // Progress goes from 0 to 1 in a single step, with no intermediate values.
                _initializationProgress.Value = 1;
            }
            return Result.CreateOk();
        }
        
        private void OnDataModified(string containerId) {
            PersistentDataManager manager = _managersLookup[containerId];
            // TryAdd fails while a save for this container is still waiting, so a burst of
            // modifications produces one save, and that save copies the data only after it gets
            // the semaphore, taking in every change made while it waited.
            if (_waitingForSaving.TryAdd(manager.ContainerId, manager)) {
                SavePersistentDataAsync(manager);
            }
        }
        
        /// <summary>
        /// Writes at once on the calling thread by blocking on the write task's Result, without the
        /// semaphore or the pending-save queue.
        /// </summary>
        private void OnPriorityDataModified(string containerId) {
            PersistentDataManager manager = _managersLookup[containerId];
            SavePersistentData(manager);
        }

        private void OnDataRemovalRequested(string containerId) {
            PersistentDataManager manager = _managersLookup[containerId];
            // Same merging as for saves: a removal already waiting for the semaphore absorbs
            // repeated requests for that container.
            if (_waitingForRemoval.TryAdd(manager.ContainerId, manager)) {
                RemoveData(manager);
            }
        }
        
        private async void SavePersistentDataAsync(PersistentDataManager manager) {
            using (await BeginAsyncScope()) {
                // The pending entry is cleared before copying, so a modification that arrives
                // during the write queues a new save and is not lost.
                _waitingForSaving.TryRemove(manager.ContainerId, out PersistentDataManager _);
                IPersistentData data = manager.CopyData();
                byte[] bytes = _converter.ConvertToBytes(data);
                Result result = await _io.WriteDataAsync(manager.ContainerId, bytes);
                result.HandleError($"Failed to write data to {manager.ContainerId} container");
            }
        }

        private void SavePersistentData(PersistentDataManager manager) {
            IPersistentData data = manager.CopyData();
            byte[] bytes = _converter.ConvertToBytes(data);
            Result result = _io.WriteDataAsync(manager.ContainerId, bytes).Result;
            result.HandleError($"Failed to write data to {manager.ContainerId} container");
        }

        private async void RemoveData(PersistentDataManager manager) {
            using (await BeginAsyncScope()) {
                _waitingForRemoval.TryRemove(manager.ContainerId, out PersistentDataManager _);
                Result result = await _io.RemoveDataAsync(manager.ContainerId);
                result.HandleError($"Failed to remove data in container {manager.ContainerId}");
            }
        }

        /// <summary>
        /// Returns a scope that already holds the semaphore; disposing it at the end of the using
        /// block releases it, so callers must await this inside a using.
        /// </summary>
        private async Task<IDisposable> BeginAsyncScope() {
            var scope = new AsyncScope(this);
            await scope.Activate();
            return scope;
        }

        private class AsyncScope : IDisposable
        {
            private readonly PersistentDataSyncer _syncer;

            public AsyncScope(PersistentDataSyncer syncer) => _syncer = syncer;

            /// <summary>
            /// The flag is raised before waiting, so it reads true while an operation is queued as
            /// well as while it runs.
            /// </summary>
            public async Task Activate() {
                _syncer._isSynchronizing.Value = true;
                await _syncer._semaphore.WaitAsync();
            }

            /// <summary>
            /// Clears the flag and releases the semaphore so the next waiting operation can start.
            /// </summary>
            public void Dispose() {
                _syncer._isSynchronizing.Value = false;
                _syncer._semaphore.Release();
            }
        }
    }
}
