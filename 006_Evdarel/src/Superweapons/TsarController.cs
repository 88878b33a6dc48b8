/*
 * Tsar superweapon: a single attack launch from the owner's capital straight at the target, with
 * its impact radius taken from the offender data. Unlike the stealth bomber it has no return leg
 * and passes no speed. It uses the default superweapon state machine, whose cooldown is the build
 * time read once at construction.
 */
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
	public sealed class TsarController : SuperweaponController
	{
		private readonly OffenderData    _tsarData;
		private readonly OffensiveRocketLauncher _rocketLauncher;
		private readonly DefaultSuperweaponStateMachine.Factory _stateMachineFactory;
		private readonly FixedTimeCooldownFactory.Provider _cooldownsProvider;
		private readonly float _buildTime;

		public override float EffectRange => _tsarData.ImpactRadius;
		public override WeaponType Superweapon => WeaponType.Tsar;

		public TsarController(IOffendersRepository offendersRepository,
			OffensiveRocketLauncher rocketLauncher,
			DefaultSuperweaponStateMachine.Factory stateMachineFactory,
			FixedTimeCooldownFactory.Provider cooldownsProvider, Ralvevik.DataManagement.IDataRepositoryReader dataReader)
		{
			_rocketLauncher = rocketLauncher.AssertNotNull(nameof(rocketLauncher));
			// Superweapon returns a constant, so reading it in the constructor already gives Tsar.
			_tsarData = offendersRepository.GetOffenderData(Superweapon);
			_stateMachineFactory = stateMachineFactory.AssertNotNull(nameof(stateMachineFactory));
			_cooldownsProvider = cooldownsProvider.AssertNotNull(nameof(cooldownsProvider));
			_buildTime = dataReader.Read(" Tsar", "Build Time").GetFloat();
		}

		protected override IGameAction UseImpl(ISuperpower superpower, Vector3 target,
			GameObject targetObject)
		{
			var start = superpower.Capital.Country.Position;
			// LaunchAttack takes only the start, target, owner id and data, and only the Action of
			// the result is returned to Use.
			return _rocketLauncher.LaunchAttack(start, target, superpower.StaticData.SuperpowerId, _tsarData).Action;
		}

		public override IAbilityStateMachine MakeStateMachine(IAbility ability, string researchName)
		{
			// Each ability gets its own cooldown, bound to the ability's owner and lasting the
			// build time.
			var stateMachine = _stateMachineFactory.Create(ability, this,
				_cooldownsProvider.Create(ability.Owner, _buildTime), researchName);
			return stateMachine;
		}
	}
}
