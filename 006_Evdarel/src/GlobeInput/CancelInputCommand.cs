/*
 * Command that can always execute and, when run, calls Fail on the given UI input.
 */
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Command;

namespace Evdarel.GlobeInput
{
	public class CancelInputCommand : Command
	{
		private readonly UIInput _input;


		public CancelInputCommand(UIInput input)
		{
			_input = input.AssertNotNull();
		}

		public override bool CanExecute()
		{
			return true;
		}

		protected override void ExecuteImpl()
		{
			_input.Fail();
		}
	}
}
