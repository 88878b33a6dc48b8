/*
 * Adapts plain delegates into commands: the action runs on execute, and the optional condition
 * decides CanExecute, with no condition meaning always executable. The generic form hands its
 * action the Value held by its base Command<TParam>.
 */
using System;
using Ralvevik.MVRP.Command;
using static Ralvevik.BlindUtilities.DebugUtilities.BlindAssertions;


namespace Evdarel.Game
{
    public sealed class ConfigurableCommand : Command
    {
        private readonly Action _action;
        private readonly Func<bool> _condition;

        public ConfigurableCommand(Action action, Func<bool> condition = null)
        {
            _action = action.AssertNotNull();
            _condition = condition;
        }

        public override bool CanExecute()
        {
            // A null condition yields true through the null-conditional and ??, so the command
            // stays enabled; a given condition is asked again on each call.
            return _condition?.Invoke() ?? true;
        }

        protected override void ExecuteImpl()
        {
            _action();
        }
    }

    public sealed class ConfigurableCommand<TParam> : Command<TParam>
    {
        private readonly Action<TParam> _action;
        private readonly Func<bool> _condition;

        public ConfigurableCommand(Action<TParam> action, Func<bool> condition = null)
        {
            _action = action.AssertNotNull();
            _condition = condition;
        }

        public override bool CanExecute()
        {
            return _condition?.Invoke() ?? true;
        }

        protected override void ExecuteImpl()
        {
            _action(Value);
        }
    }
}
