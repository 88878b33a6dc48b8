/*
 * Commands pair an Execute call with a CanExecute check and change event; the generic form adds a
 * parameter.
 */
namespace Ralvevik.MVRP.Command {
    public interface ICommand {
        event CommandChangeNotification CanExecuteChanged;
        void Execute();
        bool CanExecute();
    }

    public interface ICommand<in TParam> : ICommand {
        void Execute(TParam param);
        bool CanExecute(TParam param);
    }
}
