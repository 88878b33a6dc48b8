/*
 * Tracks which scenes are loaded and which have a load or unload in flight, and runs Unity's
 * additive async loads and unloads. Each request returns a BehaviorSubject that first holds an
 * empty operation, then emits the real AsyncOperation and completes when it finishes, or errors at
 * once if the request is rejected. A load and an unload of the same scene are serialized: each
 * start waits for the other's pending subject.
 */
using System;
using System.Collections.Generic;
using Evdarel.Utilities;
using Evdarel.Utilities.Logging;
using JetBrains.Annotations;
using UniRx;
using UnityEngine.SceneManagement;

namespace Evdarel.SceneSystem
{
    [UsedImplicitly]
    public sealed class SceneLoader : ISceneLoader
    {
        #region Fields

        /// <summary>
        /// Names join only after a load finishes and leave as soon as an unload is accepted.
        /// </summary>
        private readonly HashSet<string> _loadedScenes;
        private readonly Dictionary<string, BehaviorSubject<SceneOperation>> _loadingOperations;
        private readonly Dictionary<string, BehaviorSubject<SceneOperation>> _unloadingOperations;

        #endregion

        #region Constructor

        public SceneLoader()
        {
            _loadedScenes = new HashSet<string>();
            _loadingOperations = new Dictionary<string, BehaviorSubject<SceneOperation>>();
            _unloadingOperations = new Dictionary<string, BehaviorSubject<SceneOperation>>();
        }

        #endregion

        #region Scene Loading

        public IObservable<SceneOperation> LoadScene(string sceneName, bool activateOnLoad = true)
        {
            var subject = new BehaviorSubject<SceneOperation>(new SceneOperation(sceneName, AsyncOperationExtension.Empty));
            if (_loadedScenes.Contains(sceneName) == false
                && _loadingOperations.ContainsKey(sceneName) == false)
            {
                // Registered before starting, because StartLoadingScene reads this entry
                // synchronously when no unload is pending.
                _loadingOperations.Add(sceneName, subject);
                StartLoadingScene(sceneName, activateOnLoad);
            }
            else
            {
                // Also reached while the same scene is still loading; the subject errors before it
                // is returned, so an awaiting caller gets the exception.
                var errorMessage = $"Scene {sceneName} is already loaded";
                BlindLog.Error(errorMessage);
                subject.OnError(new SceneOperationException(errorMessage));
            }
            return subject;
        }

        public IObservable<SceneOperation> UnloadScene(string sceneName)
        {
            var subject = new BehaviorSubject<SceneOperation>(new SceneOperation(sceneName, AsyncOperationExtension.Empty));
            if (_loadedScenes.Contains(sceneName)
                && _unloadingOperations.ContainsKey(sceneName) == false)
            {
                // Removed up front, so a LoadScene issued right after is accepted and waits in
                // StartLoadingScene for this unload.
                _loadedScenes.Remove(sceneName);
                _unloadingOperations.Add(sceneName, subject);
                StartUnloadingScene(sceneName);
            }
            else
            {
                var errorMessage = $"Failed to unload scene: {sceneName}";
                BlindLog.Error(errorMessage);
                subject.OnError(new SceneOperationException(errorMessage));
            }
            return subject;
        }

        #endregion

        #region Async Scene Methods

        private async void StartLoadingScene(string name, bool activateOnLoad)
        {
            if (_unloadingOperations.TryGetValue(name, out var observable))
            {
                // For example, UnloadScene("A") then LoadScene("A"): the load waits here until the
                // unload subject completes.
                await observable;
            }
            var operation = SceneManager.LoadSceneAsync(name, LoadSceneMode.Additive);
            // With false, Unity holds the load before activation, so the await below returns only
            // after a subscriber sets allowSceneActivation on the emitted operation.
            operation.allowSceneActivation = activateOnLoad;
            var subject = _loadingOperations[name];
            subject.OnNext(new SceneOperation(name, operation));
            await operation;
            _loadedScenes.Add(name);
            subject.OnCompleted();
            _loadingOperations.Remove(name);
        }

        private async void StartUnloadingScene(string name)
        {
            if (_loadingOperations.TryGetValue(name, out var observable))
            {
                await observable;
            }
            var operation = SceneManager.UnloadSceneAsync(name, UnloadSceneOptions.UnloadAllEmbeddedSceneObjects);
            var subject = _unloadingOperations[name];
            subject.OnNext(new SceneOperation(name, operation));
            await operation;
            subject.OnCompleted();
            _unloadingOperations.Remove(name);
        }

        #endregion
    }
}
