/*
 * Launches a hypersonic missile from the user's capital toward the chosen target through the
 * shared rocket launcher, with the missile's offender data from the repository. Its effect range
 * is the missile's impact radius. The ability state machine is built by the default superweapon
 * factory with a fixed-time cooldown equal to the build time read from data.
 */
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.DataManagement;
using Evdarel.Ability;
using Evdarel.Ability.State;
using Evdarel.Cooldowns;
using Evdarel.GameActions;
using Evdarel.Rockets;
using Evdarel.Rockets.Offenders;
using JetBrains.Annotations;
using UnityEngine;

namespace Evdarel.Superweapons
{
    [UsedImplicitly]
    public sealed class HypersonicController : SuperweaponController
    {
        private readonly OffenderData _hypersonicData;
        private readonly OffensiveRocketLauncher _rocketLauncher;
        private readonly DefaultSuperweaponStateMachine.Factory _stateMachineFactory;
        private readonly FixedTimeCooldownFactory.Provider _cooldownFactoryProvider;
        private readonly float _buildTime;

        /// <summary>
        /// Range comes straight from the missile's configured impact radius.
        /// </summary>
        public override float EffectRange => _hypersonicData.ImpactRadius;

        public override WeaponType Superweapon => WeaponType.HypersonicMissile;

        public HypersonicController(IOffendersRepository offendersRepository,
                                    OffensiveRocketLauncher rocketLauncher,
                                    DefaultSuperweaponStateMachine.Factory stateMachineFactory,
                                    FixedTimeCooldownFactory.Provider cooldownFactoryProvider,
                                    IDataRepositoryReader dataReader)
        {
            _rocketLauncher = rocketLauncher.AssertNotNull();
            // Looked up once under WeaponType.HypersonicMissile and reused for every launch.
            _hypersonicData       = offendersRepository.GetOffenderData(Superweapon);
            _stateMachineFactory   = stateMachineFactory.AssertNotNull();
            _cooldownFactoryProvider = cooldownFactoryProvider.AssertNotNull();
            // Build time is the cooldown duration passed to the state machine factory.
            _buildTime            = dataReader.Read(" Hypersonic", "Build Time").GetFloat();
        }

        protected override IGameAction UseImpl(Superpowers.ISuperpower superpower,
                                               Vector3                 target,
                                               GameObject              targetObject)
        {
            // Launch origin is always the capital country's position.
            Vector3 origin = superpower.Capital.Country.Position;
            return _rocketLauncher.LaunchAttack(origin, target, superpower.StaticData.SuperpowerId, _hypersonicData).Action;
        }

        /// <summary>
        /// The cooldown is created per ability owner, so each owner's cooldown is separate.
        /// </summary>
        public override IAbilityStateMachine MakeStateMachine(IAbility ability, string researchName) => 
            _stateMachineFactory
               .Create(ability, this,
                       _cooldownFactoryProvider.Create(ability.Owner, _buildTime),
                       researchName);
    }
}
