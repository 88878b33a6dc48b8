/*
 * Loads or unloads a scene by name as an observable of operations; loading activates by default.
 */
using System;

namespace Evdarel.SceneSystem
{
    public interface ISceneLoader
    {
        IObservable<SceneOperation> LoadScene(string sceneName, bool activateOnLoad = true);
        IObservable<SceneOperation> UnloadScene(string sceneName);
    }
}
