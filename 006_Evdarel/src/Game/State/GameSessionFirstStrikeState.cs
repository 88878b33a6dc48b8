/*
 * Implements the first-strike variant of the attack state. Enter expects a confirm-style attack
 * input on the globe and enables the first-strike view for the local superpower. When the gesture
 * starts on a valid target, AttackStart asks the offenders controller to fill _possibleAttacks and
 * draws one trajectory per attack. Confirmation performs the strike with that same collection, and
 * any outcome ends in Idle. The attack collection and the easing are reused across gestures rather
 * than allocated each time.
 */
using System.Diagnostics.CodeAnalysis;
using Ralvevik.DataManagement;
using Ralvevik.MVRP.Storage;
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.Easings;
using Evdarel.Game.Session;
using Evdarel.Globe;
using Evdarel.GlobeInput;
using Evdarel.Nations;
using Evdarel.Rockets;
using Evdarel.Rockets.Offenders;
using Evdarel.Session;
using Evdarel.Superpowers;
using Evdarel.Trajectories;
using Evdarel.VisualEffects.GlobeEffects;
using JetBrains.Annotations;
using UnityEngine;

namespace Evdarel.Game.State
{
	[UsedImplicitly]
	public sealed class GameSessionFirstStrikeState : GameSessionAttackState
	{
		public override GameSessionStateType Type => GameSessionStateType.FirstStrikePending;
		
		private readonly IEntitiesStorage<ISuperpower> _superpowersStorage;
		private readonly IInput<AttackInputData, InputSignal> _attackInput;
		private readonly IInput<UIOptionConstraint, string> _uiInput;
		private readonly IOffensiveRocketsController _offendersController;
		private readonly ITrajectorizationStrategy _trajectorizationStrategy;
		/// <summary>
		/// AttackStart fills this collection and OnAttackPassed consumes it, so a strike uses
		/// whatever the most recent AttackStart produced.
		/// </summary>
		private readonly AttackCollection _possibleAttacks;
		private readonly FirstStrikeViewService _firstStrikeViewService;
		/// <summary>
		/// Passed by ref to the trajectorization strategy, then handed to the renderer; one
		/// instance serves every drawn trajectory.
		/// </summary>
		private Easing _easing;

		public GameSessionFirstStrikeState(IInput<AttackInputData, InputSignal> attackInput,
			IInput<UIOptionConstraint, string> uiInput, IInput<PositionConstraintData, InputSignal> tapInput,
			IOffensiveRocketsController offendersController, ISingletonStorage<IGameSession> gameSessionStorage,
			ISingletonStorage<ISession> sessionStorage, IEntitiesStorage<ISuperpower> superpowersStorage,
			IDataRepositoryReader dataReader, INationsController nationsController, IGlobeInfo globe,
			IAttackIndicator indicator, ITrajectorizationStrategy trajectorizationStrategy,
			ITrajectoryRenderer trajectoryRendererCollection, FirstStrikeViewService firstStrikeViewService) : base(tapInput, gameSessionStorage, sessionStorage,
			dataReader, nationsController, globe, indicator, trajectoryRendererCollection)
		{
			_attackInput = attackInput.AssertNotNull();
			_uiInput = uiInput.AssertNotNull();
			_offendersController = offendersController.AssertNotNull();
			_superpowersStorage = superpowersStorage.AssertNotNull();
			_trajectorizationStrategy = trajectorizationStrategy.AssertNotNull();
			_firstStrikeViewService = firstStrikeViewService.AssertNotNull();
			_possibleAttacks = new AttackCollection();

			// Replaces the base confirm time with the first-strike value; AttackConfirmDistance
			// keeps the value the base read.
			AttackConfirmTime = dataReader.Read (" Input",
				"First Strike Confirm Time"
			).GetFloat(0f);
			
			_easing = Easing.CreateEmpty();

		}

		protected override void EnterImpl()
		{
			// Passes AttackStart, HideVisuals and the base's ownership-based target check as the
			// attack input's callbacks and filter, along with the confirm time and distance.
			_attackInput.ExpectInput(new AttackInputData(ExpectedPositionConstraint.Globe, AttackConfirmTime, AttackConfirmDistance, AttackStart,HideVisuals, IsValidAttackTarget),
				OnAttackPassed, OnAttackFailed);
			_uiInput.ExpectInput(UIOptionConstraint.Nothing);
			
			_firstStrikeViewService.Enable(GetLocalSuperpower());
		}

		protected override void ExitImpl()
		{
			// By this point the base Exit has already dropped the tap expectation and hidden the
			// visuals.
			_firstStrikeViewService.Disable();
			_attackInput.DropExpectation();
			_uiInput.DropExpectation();
		}

		/// <summary>
		/// Starting over the player's own nation aborts to Idle. Otherwise old trajectories are
		/// cleared, the indicator shows the countdown of AttackConfirmTime at the pointer, and each
		/// attack is drawn from its attacker's country position to its AttackPos.
		/// </summary>
		private void AttackStart(InputSignal signal)
		{
			if (PointerOverOwnNation(signal.Object, out var _))
			{
				OnAttackFailed();
				return;
			}

			TrajectoryRendererCollection.HideTrajectories();
			AttackIndicator.Show(signal.Position, AttackConfirmTime);
			_offendersController.GetFirstStrikeOnTargetNonAlloc(GetLocalSuperpower(), signal.Position, _possibleAttacks);
			for (int index = 0; index < _possibleAttacks.Attacks.Count; index++)
			{
				AttackData attack = _possibleAttacks.Attacks[index];

				var vector3 = attack.Attacker.Country.Position;
				var v = attack.AttackPos;
				_trajectorizationStrategy.GetTrajectory(vector3, v, ref _easing);
				TrajectoryRendererCollection.ShowTrajectory(_easing);
			}
			
		}

		private void OnAttackPassed(InputSignal signal)
		{
			// The target is checked again on confirmation; an invalid one still leads to Idle,
			// only without the strike.
			if (IsValidAttackTarget(signal.Object))
			{
				_offendersController.PerformFirstStrike(_possibleAttacks);
			}

			NotifyTransitionRequested(GameSessionStateType.Idle);
		}

		private ISuperpower GetLocalSuperpower()
		{
			return _superpowersStorage.FirstOrDefault(s =>
				s.StaticData.SuperpowerId == SessionStorage.Value.GameSessionDescription.SelectedSuperpower);
		}

		/// <summary>
		/// Hides the indicator and trajectories before requesting Idle.
		/// </summary>
		private void OnAttackFailed()
		{
			HideVisuals();
			NotifyTransitionRequested(GameSessionStateType.Idle);
		}
	}
}
