/*
 * Binds a receiver to a loop manager and returns the receiver.
 */
namespace Ralvevik.BlindTime.Update.Managers {
    public interface IUnityUpdateReceiver {
        IUnityUpdateReceiver Construct(ILoopManager manager);
    }
}
