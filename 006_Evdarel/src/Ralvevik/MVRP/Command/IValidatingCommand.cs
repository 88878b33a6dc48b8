/*
 * A command whose can-execute changes can be subscribed to and unsubscribed from.
 */
namespace Ralvevik.MVRP.Command
{
	public interface IValidatingCommand : ICommand
	{
		void SubscribeToCanExecuteChanged(CommandChangeNotification subscription);
		void UnsubscribeFromCanExecuteChanged(CommandChangeNotification subscription);
	}
}
