/*
 * Provides the shared base for game-session states in which the player aims an attack. Enter first
 * registers a tap expectation and then runs the subclass's EnterImpl. Exit drops that expectation,
 * hides the indicator and trajectories, and then runs ExitImpl. A tap on a nation owned by the
 * selected superpower edits the game session's SelectedNations collection and requests a
 * transition. Subclasses reuse the ownership check, the confirm time and distance, and the visuals
 * through protected members.
 */
using System;
using Ralvevik.DataManagement;
using Ralvevik.MVRP.Storage;
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.Game.Session;
using Evdarel.Globe;
using Evdarel.GlobeInput;
using Evdarel.Nations;
using Evdarel.Rockets;
using Evdarel.Rockets.View;
using Evdarel.Session;
using Evdarel.Trajectories;
using JetBrains.Annotations;
using UnityEngine;

namespace Evdarel.Game.State
{
	[UsedImplicitly]
	public abstract class GameSessionAttackState : IGameSessionState
	{
		public abstract GameSessionStateType Type { get; }
		
		/// <summary>
		/// Supplies GameSessionDescription.SelectedSuperpower, which decides whether a tapped
		/// nation counts as the player's own.
		/// </summary>
		protected readonly ISingletonStorage<ISession> SessionStorage;
		private readonly ISingletonStorage<IGameSession> _gameSessionStorage;
		private readonly IInput<PositionConstraintData, InputSignal> _tapInput;
		private readonly INationsController _nationController;
		protected readonly IAttackIndicator AttackIndicator;
		private readonly IGlobeInfo _globe;

		/// <summary>
		/// Not readonly, so a subclass constructor can overwrite the value read here;
		/// GameSessionFirstStrikeState does this.
		/// </summary>
		protected float AttackConfirmTime;
		protected readonly float AttackConfirmDistance;

		public event Action<GameSessionStateType> TransitionRequested;
		
		protected abstract void EnterImpl();
		protected abstract void ExitImpl();
		protected ITrajectoryRenderer TrajectoryRendererCollection { get; }

		protected bool CanMultiselect
		{
			// Read from Unity's Input on every access, so it reflects the modifier keys held at
			// the moment of the tap.
			get{ return Input.GetKey (KeyCode.LeftShift) || Input.GetKey (KeyCode.LeftControl); }
		}

		protected GameSessionAttackState(IInput<PositionConstraintData, InputSignal> tapInput,
			ISingletonStorage<IGameSession> gameSessionStorage, ISingletonStorage<ISession> sessionStorage,
			IDataRepositoryReader dataReader, INationsController nationsController, IGlobeInfo globe, IAttackIndicator indicator,
			ITrajectoryRenderer trajectoryRendererCollection)
		{
			_tapInput = tapInput.AssertNotNull();
			TrajectoryRendererCollection = trajectoryRendererCollection.AssertNotNull();
			SessionStorage = sessionStorage.AssertNotNull();
			_globe = globe.AssertNotNull();
			_gameSessionStorage = gameSessionStorage.AssertNotNull();
			_nationController = nationsController.AssertNotNull();
			AttackIndicator = indicator.AssertNotNull();
			
			dataReader.AssertNotNull();


			// Both confirm values are read once at construction and reach subclasses only through
			// these protected fields.
			AttackConfirmTime = dataReader.Read (" Input",
				"Attack Confirm Time"
			).GetFloat(0f);

			AttackConfirmDistance = dataReader.Read (" Input",
				"Attack Confirm Distance"
			).GetFloat(0f);
		}

		/// <summary>
		/// Only taps on the player's own nation do anything here. A nation with no Activity
		/// replaces the selection (or adds to it while Shift or Ctrl is held) and leads to UIOpen.
		/// A busy nation leads to Idle and leaves the selection unchanged. Both paths hide the
		/// attack visuals.
		/// </summary>
		protected virtual void OnTapPassed(InputSignal signal)
		{
			if (PointerOverOwnNation(signal.Object, out var nation))
			{
				if (nation.Activity == null)
				{
					if (!CanMultiselect)
					{
						_gameSessionStorage.Value.SelectedNations.Clear();
					}
					_gameSessionStorage.Value.SelectedNations.Add(nation);

					NotifyTransitionRequested(GameSessionStateType.UIOpen);
				}
				else 
					NotifyTransitionRequested(GameSessionStateType.Idle);

				HideVisuals();
			}
		}

		protected virtual void HideVisuals()
		{
			AttackIndicator.Hide();
			TrajectoryRendererCollection.HideTrajectories();
		}
		public void Enter()
		{
			// The failure callback is null, so a tap that fails the AnyPhysicalObject constraint
			// is ignored by this state.
			_tapInput.ExpectInput(new PositionConstraintData(ExpectedPositionConstraint.AnyPhysicalObject), OnTapPassed, null);

			EnterImpl();
		}

		public void Exit()
		{
			// Dropped before the visuals are hidden and ExitImpl runs, so OnTapPassed cannot fire
			// on a state that is leaving.
			_tapInput.DropExpectation();

			HideVisuals();
			ExitImpl();
		}
		
		/// <summary>
		/// A negative globe index means the object is not a country. The result is true only when a
		/// nation exists for that country and its Owner equals the selected superpower; in every
		/// other case nation is set to null.
		/// </summary>
		protected bool PointerOverOwnNation(GameObject country, out INation nation)
		{
			var countryId = _globe.IndexOf(country);
			if (countryId >= 0)
			{
				nation = _nationController.GetNationByCountryId(countryId);
				if (nation != null
				    && nation.Owner == SessionStorage.Value.GameSessionDescription.SelectedSuperpower)
					return true;
			}
			nation = null;
			return false;
		}

		/// <summary>
		/// Anything that is not the player's own nation is accepted, including objects that are not
		/// countries at all.
		/// </summary>
		protected bool IsValidAttackTarget(GameObject country)
		{
			return !PointerOverOwnNation(country, out var _);
		}

		/// <summary>
		/// Searches the object and its ancestors, so a tap on any child part of a rocket still
		/// finds its RocketView.
		/// </summary>
		protected bool TryGetRocket(GameObject obj, out RocketView rocketView)
        {
            rocketView = obj.GetComponentInParent<RocketView>();
            return rocketView != null;
        }
		protected void NotifyTransitionRequested(GameSessionStateType type)
		{
			// The null-conditional call makes a transition request with no subscribers a no-op.
			TransitionRequested?.Invoke(type);
		}
	}
}
