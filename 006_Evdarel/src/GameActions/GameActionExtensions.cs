/*
 * Helpers that turn an action's state property into filtered subscriptions whose callback receives
 * the action itself, plus a mapping from a state to the matching view callback.
 */
using System;
using System.Collections.Generic;
using Ralvevik.MVRP.Model;
using UniRx;

namespace Evdarel.GameActions
{
	public static class GameActionExtensions
	{
		public static IDisposable SubscribeToStateCompleted(this IGameAction action, Action<IGameAction> onNext)
		{
			return SubscribeToState(action, GameActionState.Completed, onNext);
		}

		public static IDisposable SubscribeToState(this IGameAction action, GameActionState state,
			Action<IGameAction> onNext)
		{
			// The returned handle must be disposed to stop callbacks, and the callback runs on
			// every matching emission.
			return action.Model.GetProperty<GameActionState>(GameActionModel.StatePropertyName)
				.Where(s => s == state)
				.Subscribe(_ => onNext(action));
		}

		public static IDisposable SubscribeToState(this IGameAction action, List<GameActionState> states,
			Action<IGameAction> onNext)
		{
			// The filter uses List.Contains, so each emitted state costs a linear scan of states.
			return action.Model.GetProperty<GameActionState>(GameActionModel.StatePropertyName)
				.Where(states.Contains)
				.Subscribe(_ => onNext(action));
		}

		public static void ReactToStateChange(this IGameActionView view, GameActionState state)
		{
			switch (state)
			{
				case GameActionState.Started:
					view.OnStarted();
					break;
				case GameActionState.Completed:
					view.OnCompleted();
					break;
				case GameActionState.Cancelled:
					view.OnInterrupted();
					break;
				// Paused has no view reaction, and any state not listed here throws.
				case GameActionState.Paused:
					break;
				default:
					throw new ArgumentOutOfRangeException(nameof(state), state, null);
			}
		}
	}
}
