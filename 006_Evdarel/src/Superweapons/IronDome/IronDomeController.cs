/*
 * Turns an Iron Dome superweapon use into a three-phase game action (construct, spawn for the
 * configured duration, deconstruct), an area of effect at the target, and a dome model with a
 * SamsCount of 5 built through IronDomeFactory. The controller works with domes only through the
 * Added and Removed events of the shared dome storage. When a dome is added, the controller
 * attaches enter and leave handlers to its area and creates an IronDomeHandler keyed by the area
 * id. Offenders entering or leaving that area are then added to or removed from the handler's
 * OffendersInRange, except those with the same owner as the area. Dispose unhooks the storage
 * events and disposes the handler dictionary.
 */
using System;
using System.Collections.Generic;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.DataManagement;
using Ralvevik.MVRP.Model;
using Ralvevik.MVRP.Storage;
using Evdarel.Ability;
using Evdarel.Ability.State;
using Evdarel.Cooldowns;
using Evdarel.Game;
using Evdarel.GameActions;
using Evdarel.Rockets;
using Evdarel.Rockets.AreaOfEffect;
using Evdarel.Rockets.Offenders;
using Evdarel.Superpowers;
using JetBrains.Annotations;
using UniRx;
using UnityEngine;
using Zenject;

namespace Evdarel.Superweapons.IronDome
{
    [UsedImplicitly]
    public sealed class IronDomeController : SuperweaponController, IDisposable
    {
        /// <summary>
        /// Passed to every dome model created in UseImpl as its SamsCount.
        /// </summary>
        private const int SAM_NUMBER = 5;
        /// <summary>
        /// Seconds given to both the Construct and Deconstruct phases; the Spawn phase between them
        /// uses _duration instead.
        /// </summary>
        private const float ANIMATION_TIME = 1.5f;
        
        /// <summary>
        /// _radius is read as degrees and returned in radians, e.g. a configured radius of 30 gives
        /// about 0.524.
        /// </summary>
        public override float EffectRange => _radius * Mathf.Deg2Rad;
        public override WeaponType Superweapon => WeaponType.IronDome;
        
        private readonly IronDomeFactory _ironDomeFactory;
        private readonly IronDomeHandler.Factory _ironDomeHandlerFactory;
        private readonly IEntitiesStorage<IIronDome> _ironDomeStorage;
        private readonly GameActionFactory _actionsFactory;
        private readonly AreaOfEffectFactory _aoeFactory;
        private readonly AreaOfEffectHandlerFactory _aoeHandlerFactory;
        private readonly DefaultSuperweaponStateMachine.Factory _stateMachineFactory;
        private readonly FixedTimeCooldownFactory.Provider _cooldownFactoryProvider;
        
        /// <summary>
        /// One handler per dome, keyed by its area-of-effect id; the offender enter and leave
        /// callbacks look up their handler by the same id.
        /// </summary>
        private readonly DictionaryDisposable<int, IronDomeHandler> _handlers;
        private readonly float _radius;
        private readonly float _duration;
        private readonly float _buildTime;

        public IronDomeController(
            IEntitiesStorage<IIronDome> ironDomeStorage,
            GameActionFactory actionsFactory,
            AreaOfEffectFactory aoeFactory,
            AreaOfEffectHandlerFactory aoeHandlerFactory,
            IronDomeFactory ironDomeFactory,
            IronDomeHandler.Factory ironDomeHandlerFactory,
            IDataRepositoryReader repositoryReader,
            DefaultSuperweaponStateMachine.Factory stateMachineFactory,
            FixedTimeCooldownFactory.Provider cooldownFactoryProvider
        )
        {
            _actionsFactory = actionsFactory.AssertNotNull();
            _ironDomeStorage = ironDomeStorage.AssertNotNull();
            _aoeFactory = aoeFactory.AssertNotNull();
            _aoeHandlerFactory = aoeHandlerFactory.AssertNotNull();
            _ironDomeFactory = ironDomeFactory.AssertNotNull();
            _ironDomeHandlerFactory = ironDomeHandlerFactory.AssertNotNull();
            _stateMachineFactory = stateMachineFactory.AssertNotNull();
            _cooldownFactoryProvider = cooldownFactoryProvider.AssertNotNull();
            
            _handlers = new DictionaryDisposable<int, IronDomeHandler>();
            
            // Because the controller subscribes to the shared storage, every dome added to it gets
            // area handlers, not only the ones UseImpl creates.
            _ironDomeStorage.Added += OnIronDomeAdded;
            _ironDomeStorage.Removed += OnIronDomeRemoved;
            
            // All three settings are read once at construction, so later repository changes do not
            // reach this controller.
            _radius = repositoryReader.Read(" IronDome", "Radius").GetFloat(0);
            _duration = repositoryReader.Read(" IronDome", "Duration").GetFloat(0);
            _buildTime = repositoryReader.Read(" IronDome", "Build Time").GetFloat(0);
        }
        
        /// <summary>
        /// The same composed action is returned to the caller, given to the area of effect, and
        /// reaches the dome model through that area, so all three share one timeline.
        /// </summary>
        protected override IGameAction UseImpl(
            ISuperpower superpower,
            Vector3 target,
            GameObject targetObject
        )
        {
            var superpowerId = superpower.StaticData.SuperpowerId;
            
            // The phases are given in this order: Construct for ANIMATION_TIME, then Spawn for the
            // configured Duration, then Deconstruct for ANIMATION_TIME.
            var actions = _actionsFactory.Create(
                new GameActionInitializationData(superpowerId, ANIMATION_TIME, GameActionType.Construct),
                new GameActionInitializationData(superpowerId, _duration, GameActionType.Spawn),
                new GameActionInitializationData(superpowerId, ANIMATION_TIME, GameActionType.Deconstruct)
            );
            var aoe = _aoeFactory.Create(
                superpowerId,
                AreaOfEffectType.IronDome,
                target,
                _radius,
                actions
            );
            
            // The created model is not kept here; the controller picks up domes through the
            // storage's Added event.
            _ironDomeFactory.Create(SAM_NUMBER, aoe);
            
            return actions;
        }
        
        /// <summary>
        /// The area is captured in each closure, so an enter or leave callback knows which dome's
        /// handler to update.
        /// </summary>
        private void OnIronDomeAdded(IIronDome ironDome)
        {
            var area = ironDome.AreaOfEffect;
            var enterSatellite = _aoeHandlerFactory.Create(area.Owner, area.Type);
            enterSatellite.EnterHandler = new ConfigurableCommand<IOffender>(o => OnOffenderEntered(o, area));
            enterSatellite.LeaveHandler = new ConfigurableCommand<IOffender>(o => OnOffenderLeft(o, area));
            area.Handlers.Add(enterSatellite);
            // Uses the same area id that OnOffenderEntered and OnOffenderLeft use to find this
            // handler.
            _handlers[ironDome.AreaOfEffect.Id] = _ironDomeHandlerFactory.Create(ironDome);
        }

        private void OnIronDomeRemoved(IIronDome ironDome)
        {
            _handlers.Remove(ironDome.AreaOfEffect.Id);
        }
        
        private void OnOffenderEntered(IOffender offender, IAreaOfEffect effect)
        {
            // Offenders owned by the area's owner are ignored, so a dome tracks only other owners'
            // offenders.
            if (offender.OwnerId == effect.Owner)
                return;
            _handlers[effect.Id].OffendersInRange.Add(offender);
        }

        private void OnOffenderLeft(IOffender offender, IAreaOfEffect effect)
        {
            // Uses the same owner filter as OnOffenderEntered, so every add has a matching remove.
            if (offender.OwnerId == effect.Owner)
                return;
            _handlers[effect.Id].OffendersInRange.Remove(offender);
        }
        
        public override IAbilityStateMachine MakeStateMachine(IAbility ability, string researchName)
        {
            // The cooldown is set to the configured Build Time for the ability's owner, and the
            // state machine uses this controller as its superweapon.
            var cooldown = _cooldownFactoryProvider.Create(ability.Owner, _buildTime);
            return _stateMachineFactory.Create(
                ability,
                this,
                cooldown,
                researchName
            );
        }

        public void Dispose()
        {
            // The events are removed before the handlers are disposed, so no new handler can be
            // stored in the disposed dictionary.
            _ironDomeStorage.Added -= OnIronDomeAdded;
            _ironDomeStorage.Removed -= OnIronDomeRemoved;
            _handlers.Dispose();
        }
    }
}
