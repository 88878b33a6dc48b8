/*
 * Forces each rocket that enters a storm to fall straight down to the globe surface. The rocket's
 * own action is paused, and a short fall action takes its place. When the fall ends, the old
 * action gets the rocket's crash state, or it is interrupted if the fall is cancelled.
 */
using System;
using System.Collections.Generic;
using Evdarel.Countries.DamageSystem;
using Evdarel.Easings;
using Evdarel.GameActions;
using Evdarel.Globe;
using Evdarel.Rockets.Offenders;
using JetBrains.Annotations;
using UniRx;
using Ralvevik.BlindUtilities.DebugUtilities;
using UnityEngine;
using Zenject;

namespace Evdarel.Superweapons.KaliStorm
{
[UsedImplicitly]
public class KaliStormHandler : IDisposable
{
    /// <summary>
    /// The fall lasts two seconds, whatever the rocket's speed or height.
    /// </summary>
    private const float OFFENDER_FALL_TIME = 2f;
            
    private readonly InitData _initData;
        
    private readonly IDamageDealer _damageDealer;
    private readonly GameActionFactory _gameActionFactory;
    private readonly float _globeRadius;

    /// <summary>
    /// Fall subscriptions, keyed by the id of the fall action.
    /// </summary>
    private readonly DictionaryDisposable<int, CompositeDisposable> _crashes;

    public KaliStormHandler(
        InitData initData,
        IDamageDealer damageDealer,
        GameActionFactory gameActionFactory,
        IGlobeInfo globeInfo)
    {
        _initData = initData;
        _damageDealer = damageDealer.AssertNotNull();
        _gameActionFactory = gameActionFactory.AssertNotNull();
        _globeRadius = globeInfo.Radius;
        _crashes = new DictionaryDisposable<int, CompositeDisposable>();
    }
        
    public void OnOffenderEnter(IOffender offender)
    {
        // Samples the rocket's current position and projects it onto the globe. For a globe of
        // radius R, the point (0, 1.2R, 0) becomes (0, R, 0), directly below it.
        Vector3 origin = offender.Trajectory.Sample(offender.Action.Progress);
        Vector3 destination = origin.normalized * _globeRadius;
                
        // The damage forecast is recomputed for the new landing point, using the rocket's own
        // impact radius.
        offender.DamageDistribution = new DamageDictionary(_damageDealer.ForecastDamageDistribution(destination, offender.OffenderData.ImpactRadius));
        offender.Origin = origin;
        offender.Destination = destination;
        Easing trajectory = Easing.CreateEmpty();
        trajectory.SetupLinear(offender.Origin, offender.Destination);
        offender.Trajectory = trajectory;

        IGameAction oldAction = offender.Action;
        oldAction.Pause(true);
        // The new action has owner -1 and replaces the rocket's action; the old one is kept only
        // through the closures below.
        offender.Action = _gameActionFactory.Create(-1, OFFENDER_FALL_TIME, GameActionType.Stun);
                
        // Completion passes the crash state to the old action, and cancellation interrupts it.
        // Reaching any exit state drops these subscriptions.
        _crashes[offender.Action.Id] = new CompositeDisposable
        {
            offender.Action.SubscribeToStateCompleted(_ => oldAction.State = offender.CrashState),
            offender.Action.SubscribeToState(GameActionState.Cancelled, _ => oldAction?.Interrupt()),
            offender.Action.SubscribeToState(_initData.ExitStates, action => _crashes.Remove(action.Id))
        };
    }

    public void Dispose()
    {
        // Disposing the handler also disposes its storm model.
        _initData.KaliStorm?.Dispose();
        _crashes.Dispose();
    }

    public readonly struct InitData
    {
        public readonly IKaliStorm KaliStorm;
        public readonly List<GameActionState> ExitStates;

        public InitData(IKaliStorm kaliStorm, List<GameActionState> exitStates)
        {
            KaliStorm = kaliStorm;
            ExitStates = exitStates;
        }
    }

    [UsedImplicitly]
    public class Factory : PlaceholderFactory<InitData, KaliStormHandler>
    {
    }
}
}
