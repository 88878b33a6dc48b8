/*
 * Connects the solar laser superweapon to the ability system and keeps one SolarLaserHandler per
 * laser entity. Using the weapon only asks SolarLaserFactory to create a laser at the target and
 * returns an empty action, so the laser's ongoing behavior lives in its handler. Handlers are
 * created and removed only in response to the laser storage's Added and Removed events, keyed by
 * laser Id. The ability's state machine gets a fixed-time cooldown built from the configured build
 * time. Dispose is needed to detach from the storage events and dispose the remaining handlers.
 */
using Evdarel.Ability.State;
using Evdarel.Cooldowns;
using Evdarel.Rockets;
using Evdarel.Superpowers;
using Ralvevik.DataManagement;
using Ralvevik.MVRP.Storage;
using JetBrains.Annotations;
using Ralvevik.BlindUtilities.DebugUtilities;
using System;
using Evdarel.GameActions;
using UnityEngine;
using UniRx;

namespace Evdarel.Superweapons.SolarLaser
{
    [UsedImplicitly]
    public sealed class SolarLaserController : SuperweaponController, IDisposable
    {
        private readonly DefaultSuperweaponStateMachine.Factory _stateMachineFactory;
        private readonly FixedTimeCooldownFactory.Provider _cooldownFactoryProvider;
        [NotNull]
        private readonly IEntitiesStorage<ISolarLaser> _laserStorage;
        [NotNull]
        private readonly SolarLaserFactory _laserFactory;
        /// <summary>
        /// One handler per laser Id, filled and emptied only by OnLaserAdded and OnLaserRemoved.
        /// </summary>
        private readonly DictionaryDisposable<int, SolarLaserHandler> _handlers;
        [NotNull]
        private readonly SolarLaserHandler.Factory _handlerFactory;
        private readonly float _buildTime;
        public override float EffectRange { get; }
        public override WeaponType Superweapon => WeaponType.SolarLaser;

        public SolarLaserController([NotNull] IEntitiesStorage<ISolarLaser> laserStorage,
                                    [NotNull] SolarLaserFactory laserFactory,
                                    [NotNull] SolarLaserHandler.Factory handlerFactory,
                                    IDataRepositoryReader repositoryReader,
                                    DefaultSuperweaponStateMachine.Factory stateMachineFactory,
                                    FixedTimeCooldownFactory.Provider cooldownFactoryProvider)
        {
            _laserStorage = laserStorage.AssertNotNull();
            _laserFactory = laserFactory.AssertNotNull();
            _handlerFactory = handlerFactory.AssertNotNull();
            _stateMachineFactory = stateMachineFactory;
            _cooldownFactoryProvider = cooldownFactoryProvider;
            _handlers = new DictionaryDisposable<int, SolarLaserHandler>();
            _buildTime = repositoryReader.Read(" SolarLaser", "BuildTime").GetFloat(0f);
            // The configured DamageRadius is treated as degrees and converted to radians, e.g. 10
            // becomes about 0.1745.
            EffectRange = repositoryReader.Read(" SolarLaser", "DamageRadius").GetFloat(0f) * Mathf.Deg2Rad;
            // While subscribed, the storage holds delegates back to this controller, so both
            // handlers are removed again in Dispose.
            _laserStorage.Added += OnLaserAdded;
            _laserStorage.Removed += OnLaserRemoved;
        }

        /// <inheritdoc />
        protected override IGameAction UseImpl(ISuperpower superpower, Vector3 target, GameObject targetObject)
        {
            _laserFactory.Create(superpower, target);
            // The returned action carries only the superpower id; the laser's stages are driven by
            // its SolarLaserHandler.
            return EmptyAction.Create(superpower.StaticData.SuperpowerId);
        }

        /// <summary>
        /// The cooldown lasts the configured BuildTime and is created for the ability's owner.
        /// </summary>
        public override IAbilityStateMachine
            MakeStateMachine(Ability.IAbility ability, string researchName) =>
            _stateMachineFactory.Create(ability, this,
                                        _cooldownFactoryProvider.Create(ability.Owner, _buildTime),
                                        researchName);

        private void OnLaserAdded(ISolarLaser laser) => _handlers[laser.Id] = _handlerFactory.Create(laser);
        /// <summary>
        /// Add and remove must see the same laser Id for the matching handler to be dropped.
        /// </summary>
        private void OnLaserRemoved(ISolarLaser laser) => _handlers.Remove(laser.Id);
        public void Dispose()
        {
            _laserStorage.Added -= OnLaserAdded;
            _laserStorage.Removed -= OnLaserRemoved;
            _handlers?.Dispose();
        }
    }
}
