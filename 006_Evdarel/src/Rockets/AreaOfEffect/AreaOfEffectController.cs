/*
 * Tracks which offenders are inside each area of effect and runs the area's enter and leave
 * commands as they cross its boundary. The loop manager calls OnUpdate every frame. OnUpdate
 * samples each offender's trajectory at its action's progress and compares the angle to the area's
 * center against the area's angular radius. The storages' Added and Removed events keep the
 * per-area membership lists and per-offender subscription bags in step, so an area or offender
 * must arrive through those events before the update reaches it. An offender whose action
 * completes or is cancelled is dropped at once, firing leave commands.
 */
using System;
using System.Collections.Generic;
using Ralvevik.BlindTime.Update.Listeners;
using Ralvevik.BlindTime.Update.Managers;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Storage;
using Evdarel.GameActions;
using Evdarel.Rockets.Offenders;
using JetBrains.Annotations;
using UniRx;
using UnityEngine;

namespace Evdarel.Rockets.AreaOfEffect
{
    [UsedImplicitly]
    public sealed class AreaOfEffectController : IDisposable, IUpdateable
    {
        public int UpdatePriority => 0;
        
        private readonly IEntitiesStorage<IAreaOfEffect> _aoeStorage;
        private readonly IEntitiesStorage<IOffender> _offendersStorage;
        private readonly ILoopManager _loopManager;

        /// <summary>
        /// Membership per area. An entry is created when an area is added and dropped when it is
        /// removed. AddIfNotPresent indexes it directly, so the entry must already exist.
        /// </summary>
        private readonly Dictionary<IAreaOfEffect, List<IOffender>> _offendersInRange;
        /// <summary>
        /// One bag per offender holding its state-exit subscriptions. It is created when the
        /// offender is added and disposed when the offender is removed or this controller is
        /// disposed.
        /// </summary>
        private readonly DictionaryDisposable<IOffender, CompositeDisposable> _offenderSubscriptions;
        /// <summary>
        /// States that count as an offender's action ending. Either one triggers RemoveIfPresent
        /// through SubscribeToState.
        /// </summary>
        private readonly List<GameActionState> _exitStates;
        
        public AreaOfEffectController(IEntitiesStorage<IAreaOfEffect> aoeStorage, IEntitiesStorage<IOffender> offendersStorage, ILoopManager loopManager)
        {
            _aoeStorage = aoeStorage.AssertNotNull();
            _offendersStorage = offendersStorage;
            _loopManager = loopManager.AssertNotNull();
            // Registers for per-frame OnUpdate calls; Dispose unsubscribes again.
            _loopManager.SubscribeTimeDependant(this);
            
            _aoeStorage.Added += OnAreaOfEffectAdded;
            _aoeStorage.Removed += OnAreaOfEffectRemoved;
            _offendersStorage.Added += OnOffenderAdded;
            _offendersStorage.Removed += OnOffenderRemoved;

            _offendersInRange = new Dictionary<IAreaOfEffect, List<IOffender>>();
            _offenderSubscriptions = new DictionaryDisposable<IOffender, CompositeDisposable>();

            _exitStates = new List<GameActionState>
            {
                GameActionState.Completed,
                GameActionState.Cancelled
            };
        }

        public void OnUpdate(float deltaTime)
        {
            for (var i = 0; i < _aoeStorage.Entities.Count; i++)
            {
                var aoe = _aoeStorage.Entities[i];
                var angleRadius = aoe.AngleRadius;

                for (var j = 0; j < _offendersStorage.Entities.Count; j++)
                {
                    var offender = _offendersStorage.Entities[j];
                    // Vector3.Angle returns degrees, so AngleRadius is compared in degrees.
                    // Example: a sample of (1,0,1) against a center of (0,0,1) gives 45°, so an
                    // area with AngleRadius 30 puts the offender outside and RemoveIfPresent runs.
                    var angle = Vector3.Angle(offender.Trajectory.Sample(offender.Action.Progress), aoe.Center);

                    if (angle <= angleRadius)
                    {
                        // Both branches do nothing when membership is unchanged. Enter commands
                        // fire only on the frame the offender comes inside, and leave commands
                        // only when it goes out.
                        AddIfNotPresent(aoe, offender);
                    }
                    else
                    {
                        RemoveIfPresent(aoe, offender);
                    }
                }
            }
        }
        
        public void Dispose()
        {
            _aoeStorage.Added -= OnAreaOfEffectAdded;
            _aoeStorage.Removed -= OnAreaOfEffectRemoved;
            _offendersStorage.Added -= OnOffenderAdded;
            _offendersStorage.Removed -= OnOffenderRemoved;
            _loopManager.UnsubscribeTimeDependant(this);
            // Disposing the bag collection releases every remaining state subscription, so no
            // removal callback reaches this controller afterwards.
            _offenderSubscriptions.Dispose();
        }
        
        private void AddIfNotPresent(IAreaOfEffect targetEffect, IOffender offender)
        {
            // Throws KeyNotFoundException if the area never went through OnAreaOfEffectAdded.
            if (_offendersInRange[targetEffect].Contains(offender)) return;
            
            _offendersInRange[targetEffect].Add(offender);

            for (var i = 0; i < targetEffect.Handlers.Count; i++)
            {
                var aoeHandler = targetEffect.Handlers[i];
                // A handler with no enter command is skipped by the null-conditional call.
                aoeHandler.EnterHandler?.Execute(offender);
            }
            
            // Track offender state to check when he's removed from the aoe this frame
            offender.Action.SubscribeToState(_exitStates, _ => RemoveIfPresent(targetEffect, offender)).AddTo(_offenderSubscriptions[offender]);
        }

        private void RemoveIfPresent(IAreaOfEffect targetEffect, IOffender offender)
        {
            // These guards let the state-exit callback arrive after the area is gone or the
            // offender has already left, in which case nothing fires.
            if (offender == null || 
                !_offendersInRange.ContainsKey(targetEffect) || 
                !_offendersInRange[targetEffect].Contains(offender)) return;

            _offendersInRange[targetEffect].Remove(offender);

            for (var i = 0; i < targetEffect.Handlers.Count; i++)
            {
                var aoeHandler = targetEffect.Handlers[i];
                aoeHandler.LeaveHandler?.Execute(offender);
            }
        }

        private void OnAreaOfEffectAdded(IAreaOfEffect aoe)
        {
            // Dictionary.Add throws if the same area is added twice.
            _offendersInRange.Add(aoe, new List<IOffender>());
        }

        private void OnAreaOfEffectRemoved(IAreaOfEffect aoe)
        {
            _offendersInRange.Remove(aoe);

            // The area's handlers are disposed with it. Leave commands are not run for offenders
            // still listed as inside.
            for (var i = 0; i < aoe.Handlers.Count; i++)
            {
                aoe.Handlers[i].Dispose();
            }
        }

        private void OnOffenderAdded(IOffender offender)
        {
            // Throws if the same offender is added twice.
            _offenderSubscriptions.Add(offender, new CompositeDisposable());
        }
        
        private void OnOffenderRemoved(IOffender offender)
        {
            // Disposing the bag ends this offender's state-exit subscriptions.
            _offenderSubscriptions[offender].Dispose();
        }
    }
}
