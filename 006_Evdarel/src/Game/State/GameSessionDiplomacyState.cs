/*
 * Opens the Diplomacy window while the state is active and waits on UI input whose only callback
 * is AbortTalks, which requests Idle. Leaving the state closes both the Tutorial and Diplomacy
 * windows and then drops the UI expectation.
 */
using System;
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.GlobeInput;
using Evdarel.UiSystem;
using JetBrains.Annotations;

namespace Evdarel.Game.State
{
	[UsedImplicitly]
	public sealed class GameSessionDiplomacyState : IGameSessionState
	{
		public GameSessionStateType Type => GameSessionStateType.Diplomacy;
		
		private readonly IInput<UIOptionConstraint, string> _input;
		private UiManager _uiManager;

		public GameSessionDiplomacyState(IInput<UIOptionConstraint, string> input, UiManager uiManager)
		{
			_input = input.AssertNotNull();
			_uiManager = uiManager.AssertNotNull();
		}

		public void Enter()
		{
			_uiManager.OpenWindow("Diplomacy");
			// The pass callback is null, so only the third argument, AbortTalks, can end the
			// talks.
			_input.ExpectInput(UIOptionConstraint.Nothing, null, AbortTalks);
		}

		public void Exit()
		{
			_uiManager.CloseWindow("Tutorial");
			_uiManager.CloseWindow("Diplomacy");
			_input.DropExpectation();
		}

		public event Action<GameSessionStateType> TransitionRequested;
		private void AbortTalks()
		{
			TransitionRequested?.Invoke(GameSessionStateType.Idle);
		}
	}
}
