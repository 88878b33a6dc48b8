/*
 * Stealth bomber superweapon. It launches an offender from the owner's capital that flies an
 * attack leg and then a return leg, both at one speed derived from the arc to the target and the
 * first delivery time. The constructor reads the offender data and build time once.
 * MakeStateMachine wraps each ability in an airplane state machine whose cooldown lasts that build
 * time.
 */
using System;
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.Ability;
using Evdarel.Ability.State;
using Evdarel.Cooldowns;
using Evdarel.GameActions;
using Evdarel.Rockets;
using Evdarel.Rockets.Offenders;
using Evdarel.Superpowers;
using JetBrains.Annotations;
using UnityEngine;

namespace Evdarel.Superweapons
{
	[UsedImplicitly]
	public sealed class StealthBomberController : SuperweaponController
	{
		private readonly OffenderData      _stealthBomberData;
		private readonly OffensiveRocketLauncher _rocketLauncher;
		private readonly AirplaneStateMachine.Factory _stateMachineFactory;
		private readonly FixedTimeCooldownFactory.Provider _cooldownsProvider;
		private readonly float _buildTime;

		public override float EffectRange => _stealthBomberData.ImpactRadius;
		public override WeaponType Superweapon => WeaponType.StealthBomber;

		public StealthBomberController(IOffendersRepository offendersRepository, OffensiveRocketLauncher rocketLauncher,
			AirplaneStateMachine.Factory stateMachineFactory, FixedTimeCooldownFactory.Provider cooldownsProvider,
			Ralvevik.DataManagement.IDataRepositoryReader dataReader)
		{
			_rocketLauncher = rocketLauncher.AssertNotNull(nameof(rocketLauncher));

			_stealthBomberData = offendersRepository.GetOffenderData(Superweapon);
			_stateMachineFactory = stateMachineFactory.AssertNotNull(nameof(stateMachineFactory));
			_cooldownsProvider = cooldownsProvider.AssertNotNull(nameof(cooldownsProvider));
			_buildTime = dataReader.Read(" StealthBomber", "Build Time").GetFloat();
		}

		protected override IGameAction UseImpl(ISuperpower superpower, Vector3 target, GameObject targetObject)
		{
			Vector3 start = superpower.Capital.Country.Position;

			// Vector3.Angle gives the degrees between the two positions taken as vectors from the
			// world origin, so speed is in degrees per unit of DeliveryTime[0]. For example, 90
			// degrees over a delivery time of 30 gives 3.
			float speed = Vector3.Angle(target, start) / _stealthBomberData.DeliveryTime[0];
			// Both legs get the same speed, listed attack first and return second. Only the Action
			// of the launch result is handed back to SuperweaponController.Use.
			return _rocketLauncher.Launch(new LaunchData(
				start,
				target,
				superpower.StaticData.SuperpowerId,
				_stealthBomberData,
				GameActionState.Cancelled,
				new[]
				{
					new GameActionInitializationData(superpower.StaticData.SuperpowerId, speed,
						GameActionType.Attack),
					new GameActionInitializationData(superpower.StaticData.SuperpowerId, speed,
						GameActionType.Return)
				})).Action;
		}

		public override IAbilityStateMachine MakeStateMachine(IAbility ability, string researchName)
		{
			// Each ability gets its own cooldown, bound to the ability's owner.
			return _stateMachineFactory.Create(ability, this,
				_cooldownsProvider.Create(ability.Owner, _buildTime), researchName,
				WeaponType.StealthBomber);
		}
	}
}
