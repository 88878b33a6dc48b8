/*
 * Turns a superweapon use into a rocket flight and then into a storm zone that pulls enemy rockets
 * down. UseImpl launches a rocket from the user's capital toward the target. When that rocket
 * joins the offender storage, its game action is watched; on completion OnImpact builds a spawn
 * action, an area of effect and a storm model. When the storm model reaches its storage, a
 * KaliStormHandler is made and wired as the area's enter handler. The event subscriptions set up
 * in the constructor stay live until Dispose.
 */
using System;
using System.Collections.Generic;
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
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.DataManagement;
using Ralvevik.MVRP.Storage;
using UnityEngine;
using Zenject;

namespace Evdarel.Superweapons.KaliStorm
{
[UsedImplicitly]
public sealed class KaliStormController : SuperweaponController, IDisposable
{
    private readonly DefaultSuperweaponStateMachine.Factory _stateMachineFactory;
    private readonly FixedTimeCooldownFactory.Provider _cooldownFactoryProvider;
    private readonly IEntitiesStorage<IOffender> _offenderStorage;
    private readonly IEntitiesStorage<IKaliStorm> _kaliStormStorage;
    private readonly KaliStormHandler.Factory _kaliStormHandlerFactory;
    private readonly KaliStormFactory _kaliStormFactory;
    private readonly AreaOfEffectFactory _aoeFactory;
    private readonly AreaOfEffectHandlerFactory _aoeHandlerFactory;
    private readonly GameActionFactory _gameActionFactory;
    private readonly OffensiveRocketLauncher _rocketLauncher;
    private readonly OffenderData _rocketData;
        
    /// <summary>
    /// Build time, used as the fixed cooldown length for the ability's state machine.
    /// </summary>
    private readonly float _buildTime;
    private readonly float _radius;
    private readonly float _duration;

    /// <summary>
    /// Subscriptions of rockets still in flight, keyed by the rocket's game action id, kept until
    /// impact or cancellation.
    /// </summary>
    private readonly DictionaryDisposable<int, CompositeDisposable> _rockets;
    /// <summary>
    /// One handler per live storm, keyed by the area-of-effect id.
    /// </summary>
    private readonly DictionaryDisposable<int, KaliStormHandler> _storms;
            
    /// <summary>
    /// One shared list handed to every handler: a fall action in either of these states ends its
    /// tracking.
    /// </summary>
    private readonly List<GameActionState> _exitStates;
        
    /// <summary>
    /// The radius is multiplied by Mathf.Deg2Rad, so it is read as degrees and reported in radians,
    /// e.g. 30 gives about 0.524.
    /// </summary>
    public override float EffectRange => _radius * Mathf.Deg2Rad;
    public override WeaponType Superweapon  => WeaponType.KaliStorm;

    public KaliStormController(
        DefaultSuperweaponStateMachine.Factory stateMachineFactory,
        FixedTimeCooldownFactory.Provider cooldownFactoryProvider,
        IEntitiesStorage<IKaliStorm> kaliStormStorage,
        KaliStormFactory kaliStormFactory,
        KaliStormHandler.Factory kaliStormHandlerFactory,
        AreaOfEffectFactory aoeFactory,
        AreaOfEffectHandlerFactory aoeHandlerFactory,
        GameActionFactory gameActionFactory,
        IDataRepositoryReader reader,
        OffensiveRocketLauncher rocketLauncher,
        IOffendersRepository offenders,
        IEntitiesStorage<IOffender> offenderStorage)
    {
        _kaliStormHandlerFactory = kaliStormHandlerFactory.AssertNotNull();
        _kaliStormFactory = kaliStormFactory.AssertNotNull();
            
        _stateMachineFactory = stateMachineFactory.AssertNotNull();
        _cooldownFactoryProvider = cooldownFactoryProvider.AssertNotNull();

        _offenderStorage = offenderStorage.AssertNotNull();
            
        _aoeFactory = aoeFactory.AssertNotNull();
        _gameActionFactory = gameActionFactory.AssertNotNull();
        _aoeHandlerFactory = aoeHandlerFactory.AssertNotNull();
        _rocketLauncher = rocketLauncher.AssertNotNull();
        _kaliStormStorage = kaliStormStorage.AssertNotNull();

        _rockets = new DictionaryDisposable<int, CompositeDisposable>();
        _storms = new DictionaryDisposable<int, KaliStormHandler>();
            
        // These subscriptions feed the whole rocket-to-storm chain, and Dispose removes them.
        _offenderStorage.Added += OnOffenderAdded;
        _kaliStormStorage.Added += OnKaliStormAdded;
        _kaliStormStorage.Removed += OnKaliStormRemoved;

        _rocketData = offenders.GetOffenderData(WeaponType.KaliStorm);

        _exitStates = new List<GameActionState>
        {
            GameActionState.Cancelled,
            GameActionState.Completed,
        };

        // Build time, radius and duration all come from the same data section, read once at
        // construction.
        _buildTime = reader.Read(" KaliStorm", "BuildTime").GetFloat();
        _radius = reader.Read(" KaliStorm", "Radius").GetFloat();
        _duration = reader.Read(" KaliStorm", "Duration").GetFloat();
    }

    protected override IGameAction UseImpl(ISuperpower superpower, Vector3 target, GameObject targetObject)
    {
        int superpowerId = superpower.StaticData.SuperpowerId;
        // A single attack step whose length is the first entry of the rocket's delivery times.
        GameActionInitializationData[] actionInitData = new GameActionInitializationData[]
        {
            new GameActionInitializationData(
                superpowerId,
                _rocketData.DeliveryTime[0],
                GameActionType.Attack)
        };

        Vector3 origin = superpower.Capital.Country.Position;
        LaunchData launchData = new LaunchData(
            origin, target, superpowerId, _rocketData,
            GameActionState.Completed, actionInitData);

        // The returned action is the rocket's flight; its completion is what OnOffenderAdded turns
        // into an impact.
        IOffender offenderCreationData = _rocketLauncher.Launch(launchData);

        return offenderCreationData.Action;
    }

    /// <summary>
    /// Each ability gets its own state machine whose cooldown lasts _buildTime for the ability's
    /// owner.
    /// </summary>
    public override IAbilityStateMachine MakeStateMachine(Ability.IAbility ability, string researchName)
        => _stateMachineFactory.Create(ability, this, _cooldownFactoryProvider.Create(ability.Owner, _buildTime), researchName);
        
    private void OnOffenderAdded(IOffender offender)
    {
        // Only this weapon's rockets are tracked; other offenders in the same storage are ignored.
        if (offender.OffenderData.Type != WeaponType.KaliStorm) return;
            
        // Completion spawns the storm at the rocket's destination as read when it completes;
        // cancellation just drops the entry, so no storm appears.
        _rockets[offender.Action.Id] = new CompositeDisposable
        {
            offender.Action.SubscribeToStateCompleted(a => OnImpact(a, offender.Destination)),
            offender.Action.SubscribeToState(GameActionState.Cancelled, _ => _rockets.Remove(offender.Action.Id))
        };
    }

    private void OnImpact(IGameAction action, Vector3 center)
    {
        // The entry is removed first, since the rocket's subscriptions are no longer needed once
        // it has landed.
        _rockets.Remove(action.Id);
            
        // The storm lasts _duration and is owned by the same owner as the rocket's action.
        IGameAction spawnAction = _gameActionFactory.Create(action.Owner, _duration, GameActionType.Spawn);
        IAreaOfEffect kaliStorm = _aoeFactory.Create(action.Owner, AreaOfEffectType.KaliStorm, center, _radius, spawnAction);
        _kaliStormFactory.Create(kaliStorm);
    }

    private void OnKaliStormAdded(IKaliStorm kaliStorm)
    {
        IAreaOfEffect aoe = kaliStorm.Aoe;
        KaliStormHandler handler = _kaliStormHandlerFactory.Create(
            new KaliStormHandler.InitData(kaliStorm, _exitStates));
            
        // Stored by area id so OnKaliStormRemoved can find the handler from the model alone.
        _storms[aoe.Id] = handler;
            
        IAreaOfEffectHandler aoeHandler = _aoeHandlerFactory.Create(aoe.Owner, aoe.Type);
        // Every offender that enters the area is passed to this storm's handler.
        aoeHandler.EnterHandler = new ConfigurableCommand<IOffender>(handler.OnOffenderEnter);
            
        aoe.Handlers.Add(aoeHandler);
    }
        
    private void OnKaliStormRemoved(IKaliStorm model) => _storms.Remove(model.Aoe.Id);

    /// <summary>
    /// Unsubscribes before disposing the dictionaries, so no event handler runs after they are
    /// disposed.
    /// </summary>
    public void Dispose()
    {
        _offenderStorage.Added -= OnOffenderAdded;
        _kaliStormStorage.Added -= OnKaliStormAdded;
        _kaliStormStorage.Removed -= OnKaliStormRemoved;

        _storms.Dispose();
        _rockets.Dispose();
    }
}
}
