/*
 * Registers or removes a receiver for load and unload events of a named scene.
 */
namespace Evdarel.SceneSystem
{
    public interface ISceneLoadingFacade
    {
        void SubscribeToSceneEvents(string sceneName, ISceneEventsReceiver receiver);
        void UnsubscribeFromSceneEvents(string sceneName, ISceneEventsReceiver receiver);
    }
}
