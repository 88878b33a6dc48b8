/*
 * Runs the Trident superweapon. Using it creates a trident model through the factory, tied to a
 * fresh placeholder game action, and returns that action to the caller. The controller listens to
 * the trident storage and keeps one TridentHandler per stored trident, keyed by trident id: it
 * creates a handler on Added and removes it on Removed. The build time read from data becomes the
 * cooldown of every ability state machine it makes. Dispose unhooks both storage events before
 * disposing the remaining handlers.
 */
using System;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.DataManagement;
using Ralvevik.MVRP.Storage;
using Evdarel.Ability;
using Evdarel.Ability.State;
using Evdarel.Cooldowns;
using Evdarel.GameActions;
using Evdarel.Rockets;
using Evdarel.Superpowers;
using JetBrains.Annotations;
using UnityEngine;
using UniRx;

namespace Evdarel.Superweapons.Trident
{
    [UsedImplicitly]
    public sealed class TridentController : SuperweaponController, IDisposable
    {
        private readonly IEntitiesStorage<ITrident> _tridentStorage;
        private readonly TridentFactory _tridentFactory;
        private readonly DefaultSuperweaponStateMachine.Factory _stateMachineFactory;
        private readonly FixedTimeCooldownFactory.Provider _cooldownFactoryProvider;
        private readonly TridentHandler.Factory _tridentHandlerFactory;
        private readonly float _buildTime;
        /// <summary>
        /// Live handlers keyed by trident id, so a repeated Added for the same id replaces the
        /// entry.
        /// </summary>
        private readonly DictionaryDisposable<int, TridentHandler> _handlers;

        public override float EffectRange { get; }
        
        public override WeaponType Superweapon => WeaponType.Trident;

        public TridentController(IDataRepositoryReader dataReader, 
                                 IEntitiesStorage<ITrident> tridentStorage, 
                                 DefaultSuperweaponStateMachine.Factory stateMachineFactory, 
                                 FixedTimeCooldownFactory.Provider cooldownFactoryProvider,
                                 TridentHandler.Factory tridentHandlerFactory,
                                 TridentFactory tridentFactory)
        {
            _tridentFactory = tridentFactory.AssertNotNull();
            _tridentStorage = tridentStorage.AssertNotNull();
            _stateMachineFactory = stateMachineFactory.AssertNotNull();
            _cooldownFactoryProvider = cooldownFactoryProvider.AssertNotNull();
            _tridentHandlerFactory = tridentHandlerFactory.AssertNotNull();
            // Fixed for the controller's lifetime; every state machine built later uses this
            // cooldown length.
            _buildTime = dataReader.Read(" Trident", "BuildTime").GetFloat();
            // MissilesRange is converted from degrees to radians here, so 30 becomes about 0.524.
            // TridentHandler reads the same key without conversion.
            EffectRange = dataReader.Read(" Trident", "MissilesRange").GetFloat() * Mathf.Deg2Rad;
            _handlers = new DictionaryDisposable<int, TridentHandler>();
            _tridentStorage.Added += OnTridentAdded;
            _tridentStorage.Removed += OnTridentRemoved;
        }

        protected override IGameAction UseImpl(ISuperpower superpower, Vector3 target, GameObject targetObject)
        {
            // The action is created before the model so the model can hold it as its current
            // action from the start.
            IGameAction action = EmptyAction.Create(superpower.StaticData.SuperpowerId);
            _tridentFactory.Create(superpower, target, action);
            return action;
        }
        
        public override IAbilityStateMachine MakeStateMachine(IAbility ability, string researchName)
        {
            // Each ability gets its own cooldown bound to the ability's owner, with the build time
            // as its length.
            IAbilityCooldownFactory cooldownFactory = _cooldownFactoryProvider.Create(ability.Owner, _buildTime);
            return _stateMachineFactory.Create(ability, this, cooldownFactory, researchName);
        }
        
        private void OnTridentAdded(ITrident trident)
        {
            // Handler creation is driven entirely by the storage event, not by UseImpl.
            _handlers[trident.Id] = _tridentHandlerFactory.Create(trident);
        }
        
        private void OnTridentRemoved(ITrident trident)
        {
            _handlers.Remove(trident.Id);
        }

        /// <summary>
        /// Unsubscribing first stops new handlers from being added while the dictionary is being
        /// disposed.
        /// </summary>
        public void Dispose()
        {
            _tridentStorage.Added -= OnTridentAdded;
            _tridentStorage.Removed -= OnTridentRemoved;
            _handlers.Dispose();
        }
    }
}
