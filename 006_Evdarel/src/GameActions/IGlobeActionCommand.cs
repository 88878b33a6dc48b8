/*
 * Action command on a globe payload, with a notifier for can-execute changes.
 */
namespace Evdarel.GameActions
{
    public interface IGlobeActionCommand : IActionCommand<GlobeActionPayload>
    {
        void NotifyCanExecuteChanged();
    }
}
