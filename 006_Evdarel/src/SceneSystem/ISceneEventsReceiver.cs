/*
 * Callback pair for a named scene loading and unloading.
 */
namespace Evdarel.SceneSystem
{
    public interface ISceneEventsReceiver
    {
        void OnSceneLoaded(string name);
        void OnSceneUnloaded(string name);
    }
}
