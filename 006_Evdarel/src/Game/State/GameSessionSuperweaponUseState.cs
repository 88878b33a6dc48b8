/*
 * Handles the state in which the player aims and fires the selected superweapon. EnterImpl
 * registers a globe attack expectation that carries the confirm time, the confirm distance and the
 * SuperweaponStart, HideVisuals and ValidateAttackInput callbacks. A pass may use the superweapon
 * and a failure hides the visuals; both end with an Idle transition. The controller for the
 * session's selected superweapon is fetched from the provider each time it is needed. Derived
 * states can override AllowUsageOnOwnNations, ValidateAttackInput and SuperweaponStart to change
 * targeting rules and start behaviour.
 */
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.DataManagement;
using Ralvevik.MVRP.Storage;
using Evdarel.Game.Session;
using Evdarel.Globe;
using Evdarel.GlobeInput;
using Evdarel.Nations;
using Evdarel.Rockets;
using Evdarel.Session;
using Evdarel.Superpowers;
using Evdarel.Superweapons;
using Evdarel.Trajectories;
using JetBrains.Annotations;

namespace Evdarel.Game.State
{
	[UsedImplicitly]
	public class GameSessionSuperweaponUseState : GameSessionAttackState
	{
		private readonly ISuperweaponRangeDrawer _rangeDrawer;
		private readonly IEntitiesStorage<ISuperpower> _superpowersStorage;
		private readonly ISingletonStorage<IGameSession> _gameSessionStorage;
		private readonly IInput<AttackInputData, InputSignal> _superweaponInput;
		private readonly IInput<UIOptionConstraint, string> _uiInput;
		private readonly SuperweaponControllerProvider _superweaponProvider;

		public override GameSessionStateType Type => GameSessionStateType.SuperweaponPending;
		/// <summary>
		/// When this is true (the default), plain taps are ignored and a superweapon may land on
		/// the player's own nations.
		/// </summary>
		protected virtual bool AllowUsageOnOwnNations => true;

		public GameSessionSuperweaponUseState(IInput<AttackInputData, InputSignal> superweaponInput,
		                                      IInput<PositionConstraintData, InputSignal> tapInput,
		                                      IInput<UIOptionConstraint, string> uiInput,
		                                      ISingletonStorage<IGameSession> gameSessionStorage,
		                                      ISingletonStorage<ISession> sessionStorage,
		                                      IEntitiesStorage<ISuperpower> superpowersStorage,
		                                      ISuperweaponRangeDrawer rangeDrawer,
		                                      IDataRepositoryReader dataReader,
		                                      INationsController nationsController,
		                                      IGlobeInfo globe,
		                                      IAttackIndicator indicator,
		                                      ITrajectoryRenderer trajectoryRendererCollection,
		                                      SuperweaponControllerProvider superweaponControllerProvider) : base(tapInput, gameSessionStorage, sessionStorage, dataReader, nationsController, globe, indicator, trajectoryRendererCollection)

		{
			_rangeDrawer = rangeDrawer.AssertNotNull();
			_superweaponInput = superweaponInput.AssertNotNull();
			_uiInput = uiInput.AssertNotNull();
			_superpowersStorage = superpowersStorage.AssertNotNull();
			_gameSessionStorage = gameSessionStorage.AssertNotNull();
			_superweaponProvider = superweaponControllerProvider.AssertNotNull();
		}

		protected override void EnterImpl()
		{
			_superweaponInput.ExpectInput(new AttackInputData(ExpectedPositionConstraint.Globe, AttackConfirmTime, AttackConfirmDistance, SuperweaponStart, HideVisuals, ValidateAttackInput), OnSuperweaponUsePassed, OnSuperweaponUseFailed);
			// The UI input gets an expectation with no callbacks for the life of this state;
			// ExitImpl drops it together with the superweapon expectation.
			_uiInput.ExpectInput(UIOptionConstraint.Nothing, null, null);
		}

		protected override void ExitImpl()
		{
			_superweaponInput.DropExpectation();
			_uiInput.DropExpectation();
		}

		/// <summary>
		/// The base tap handling runs only when own-nation use is disallowed; otherwise taps do
		/// nothing in this state.
		/// </summary>
		protected override void OnTapPassed(InputSignal signal)
		{
			if (!AllowUsageOnOwnNations)
			{
				base.OnTapPassed(signal);
			}
		}

		protected virtual bool ValidateAttackInput(UnityEngine.GameObject country)
		{
			return true;
		}

		protected virtual void SuperweaponStart(InputSignal signal)
		{
			PrepareSuperweapon(signal);
		}

		/// <summary>
		/// Shows the attack indicator for AttackConfirmTime at the touch point and draws a range
		/// circle of the controller's EffectRange there. It then hides trajectories and returns the
		/// local superpower, which may be null; SuperweaponStart discards it.
		/// </summary>
		protected ISuperpower PrepareSuperweapon(InputSignal signal)
		{
			var controller = _superweaponProvider.Get(_gameSessionStorage.Value.SelectedSuperweapon);
			var superpower = GetLocalSuperpower();
			AttackIndicator.Show(signal.Position, AttackConfirmTime);
			_rangeDrawer.DrawRange(signal.Position, controller.EffectRange);
			TrajectoryRendererCollection.HideTrajectories();
			return superpower;
		}

		private void OnSuperweaponUsePassed(InputSignal signal)
		{
			// With own-nation use allowed this is always true. Otherwise a target over an own
			// nation is skipped, but the state still returns to Idle.
			if (!PointerOverOwnNation(signal.Object, out _) || AllowUsageOnOwnNations)
			{
				var controller = _superweaponProvider.Get(_gameSessionStorage.Value.SelectedSuperweapon);
				var superpower = GetLocalSuperpower();
				var gameAction = controller.Use(superpower, signal.Position, signal.Object);
				// Only a non-null action from Use is reported through NotifyUsed.
				if (gameAction != null)
				{
					controller.NotifyUsed(gameAction);
				}
			}

			NotifyTransitionRequested(GameSessionStateType.Idle);
		}

		private ISuperpower GetLocalSuperpower()
		{
			// Finds the superpower whose id matches the session's selected superpower, or returns
			// null when none matches.
			return _superpowersStorage.FirstOrDefault(s => s.StaticData.SuperpowerId == SessionStorage.Value.GameSessionDescription.SelectedSuperpower);
		}

		protected override void HideVisuals()
		{
			// The base visuals are hidden first, then the range circle drawn in PrepareSuperweapon
			// is cleared.
			base.HideVisuals();
			_rangeDrawer.ClearRange();
		}

		protected void OnSuperweaponUseFailed()
		{
			HideVisuals();
			NotifyTransitionRequested(GameSessionStateType.Idle);
		}
	}
}
