/*
 * Bot action option to open negotiations with another superpower. Every score is zero and there is
 * no origin nation. Performing it logs the target and runs the negotiate command with the target
 * superpower id.
 */
using System;
using Ralvevik.MVRP.Command;
using Evdarel.Bots.Perception;
using Evdarel.GameActions;
using Evdarel.Nations;

using static Ralvevik.BlindUtilities.DebugUtilities.BlindAssertions;
namespace Evdarel.Bots.Actions {
	public class PossibleNegotiations : IActionValuePerception {
		private readonly int _targetPower;
		private readonly ICommand<int> _command;

		public PossibleNegotiations(ICommand<int> command, int targetPower) {
			_targetPower = targetPower;
			_command = command.AssertNotNull();
		}

		/// <summary>
		/// Overall is always 0 here, so the comparison returns a negative value against any option
		/// with a positive overall and zero against another zero-scored one.
		/// </summary>
		public int CompareTo(IValuePerception other) {
			return Overall.CompareTo(other.Overall);
		}

		public float Overall => 0;

		public float Defense => 0;
		public float Offense => 0;
		public float Production => 0;

		public GameActionType Type => GameActionType.Negotiate;

		public INation Origin => null;

		public void Perform() {
			Evdarel.Utilities.Logging.BlindLog.Info($"A bot negotiates with power {_targetPower}");
			_command.Execute(_targetPower);
		}
	}
}
