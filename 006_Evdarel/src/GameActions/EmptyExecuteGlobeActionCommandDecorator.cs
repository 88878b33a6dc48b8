/*
 * Wraps another globe action command so that availability, both CanExecute checks and change
 * notifications pass straight through to it, while both Execute overloads do nothing. A control
 * bound to this wrapper therefore shows the wrapped command's enabled state but never runs it.
 */
using Ralvevik.MVRP.Command;
using static Ralvevik.BlindUtilities.DebugUtilities.BlindAssertions;

namespace Evdarel.GameActions
{
	public sealed class EmptyExecuteGlobeActionCommandDecorator : IGlobeActionCommand
	{
		private readonly IGlobeActionCommand _decoratedCommand;

		public bool IsAvailable => _decoratedCommand.IsAvailable;

		public EmptyExecuteGlobeActionCommandDecorator(IGlobeActionCommand decoratedCommand)
		{
			// The wrapped command is required, because every member except Execute reads it.
			_decoratedCommand = decoratedCommand.AssertNotNull();
		}

		public void Execute()
		{
		}

		public bool CanExecute()
		{
			return _decoratedCommand.CanExecute();
		}

		public void Execute(GlobeActionPayload param)
		{
		}

		public bool CanExecute(GlobeActionPayload param)
		{
			return _decoratedCommand.CanExecute(param);
		}

		public event CommandChangeNotification CanExecuteChanged
		{
			add { _decoratedCommand.CanExecuteChanged += value; }
			remove { _decoratedCommand.CanExecuteChanged -= value; }
		}

		public void NotifyCanExecuteChanged()
		{
			_decoratedCommand.NotifyCanExecuteChanged();
		}
	}
}
