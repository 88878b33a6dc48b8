/*
 * View callbacks for an action's start, progress, completion and interruption.
 */
namespace Evdarel.GameActions
{
    public interface IGameActionView
    {
        void OnStarted();
        void OnProgress(float progress);
        void OnCompleted();
        void OnInterrupted();
    }
}
