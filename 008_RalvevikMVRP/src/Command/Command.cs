namespace Ralvevik.MVRP.Command {
    public delegate void CommandChangeNotification(ICommand sender);

    /// <summary>
    /// Execute runs ExecuteImpl only when CanExecute allows it.
    /// </summary>
    public abstract class Command : ICommand {
        public event CommandChangeNotification CanExecuteChanged;

        public void Execute() {
            if (CanExecute()) {
                ExecuteImpl();
            }
        }

        public abstract bool CanExecute();

        public void NotifyCanExecuteChanged() {
            CanExecuteChanged?.Invoke(this);
        }

        protected abstract void ExecuteImpl();
    }

    /// <summary>
    /// The parameter given to Execute or CanExecute is kept in Value for the overrides to read.
    /// </summary>
    public abstract class Command<TParam> : Command, ICommand<TParam> {
        protected TParam Value { get; private set; }

        public void Execute(TParam param) {
            Value = param;
            Execute();
        }

        public bool CanExecute(TParam param) {
            Value = param;
            return CanExecute();
        }
    }
}
