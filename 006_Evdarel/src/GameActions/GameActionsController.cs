/*
 * Advances each stored leaf action every frame and fires progress callbacks registered against
 * actions. OnUpdate adds elapsed time, scaled by speed, turbo and duration, to each non-parent
 * action's Progress, then runs callbacks whose thresholds were reached, then disposes finished
 * top-level actions. Parents follow their current child through the model itself. Callbacks are
 * kept per action id and dropped when the storage removes the action.
 */
using System;
using System.Collections.Generic;
using Ralvevik.BlindTime.Update.Listeners;
using Ralvevik.BlindTime.Update.Managers;
using Ralvevik.MVRP.Storage;
using JetBrains.Annotations;
using static Ralvevik.BlindUtilities.DataUtilities.DictionaryExtensions;
using static Ralvevik.BlindUtilities.DebugUtilities.BlindAssertions;

namespace Evdarel.GameActions
{
    [UsedImplicitly]
    public sealed class GameActionsController : IUpdateable, IDisposable, IActionCallbacksInput, IGameActionCheats
    {
        private readonly IEntitiesStorage<IGameAction> _actionsStorage;
        private readonly ILoopManager _update;
        private readonly Queue<IGameAction> _disposalQueue = new Queue<IGameAction>();
        private readonly Dictionary<int, List<ActionCallback>> _callbacks;
        private readonly int _localPlayer;

        public int UpdatePriority => 0;
        public bool Turbo { private get; set; }

        public GameActionsController(
            IEntitiesStorage<IGameAction> actionsStorage,
            ILoopManager update,
            ISingletonStorage<Session.ISession> session)
        {
            _actionsStorage = actionsStorage.AssertNotNull();
            _update = update.AssertNotNull();
            // The local player is fixed at construction from the selected superpower in the
            // session description; only that player's actions get turbo.
            _localPlayer = session.AssertNotNull().Value.GameSessionDescription.SelectedSuperpower;

            _actionsStorage.Removed += OnActionRemoved;

            _callbacks = new Dictionary<int, List<ActionCallback>>();

            _update.SubscribeTimeDependant(this);
        }

        private void OnActionRemoved(IGameAction action)
        {
            if (_callbacks.ContainsKey(action.Id))
            {
                _callbacks.Remove(action.Id);
            }
        }

        public void OnUpdate(float deltaTime)
        {
            for (var i = 0; i < _actionsStorage.Entities.Count; i++)
            {
                var action = _actionsStorage.Entities[i];
                // Parents are skipped, disposal check included; their progress comes from their
                // current inner action.
                if (action.IsParent)
                {
                    continue;
                }

                var turbo = GetActionTurbo(action);
                // Progress grows by the fraction of Duration covered this frame. Example: Duration
                // 4, speed 1 and no turbo, a 0.5 s frame adds 0.125, so eight such frames reach 1;
                // with turbo 100, one such frame adds 12.5.
                action.Progress += (deltaTime * action.SpeedMultiplier * turbo) / action.Duration;

                AttemptCallbacks(action);

                var state = _actionsStorage.Entities[i].State;
                // Inner actions are never queued here, and neither are running or paused actions.
                // Only finished top-level actions are disposed, and only after the loop, so
                // Dispose does not run while Entities is being indexed.
                if (action.IsChild || state != GameActionState.Completed && state != GameActionState.Cancelled)
                {
                    continue;
                }
                _disposalQueue.Enqueue(action);
            }

            while (_disposalQueue.Count > 0)
            {
                _disposalQueue.Dequeue()?.Dispose();
            }
        }

        /// <summary>
        /// Add with a single callback for a list-valued entry resolves to the imported
        /// DictionaryExtensions. The list is then sorted by Progress so AttemptCallbacks can take
        /// from the front.
        /// </summary>
        public void AddCallback(IGameAction target, float progress, Action callback)
        {
            _callbacks.Add(target.Id, new ActionCallback(progress, callback));

            var actionCallbacks = _callbacks[target.Id];
            if (actionCallbacks.Count > 1)
            {
                actionCallbacks.Sort();
            }
        }

        private void AttemptCallbacks(IGameAction action)
        {
            if (!_callbacks.TryGetValue(action.Id, out var actionCallbacks))
            {
                return;
            }

            // Fires every callback whose threshold has been reached, lowest first, and removes it,
            // so each runs once. Example: thresholds 0.25 and 0.5 with a jump to 0.6 fire both, in
            // that order.
            while (actionCallbacks.Count > 0 && actionCallbacks[0].Progress <= action.Progress)
            {
                actionCallbacks[0].Callback();
                actionCallbacks.RemoveAt(0);
            }
        }

        public void Dispose()
        {
            _update?.UnsubscribeTimeDependant(this);
            _actionsStorage.Removed -= OnActionRemoved;
        }

        private float GetActionTurbo(IGameAction action)
        {
            if (!Turbo)
            {
                return 1f;
            }

            if (action.Owner != _localPlayer)
            {
                return 1f;
            }

            return 100f;
        }

        private class ActionCallback : IComparable<ActionCallback>
        {
            public float Progress { get; }
            public Action Callback { get; }

            public ActionCallback(float progress, Action callback)
            {
                Progress = progress;
                Callback = callback;
            }

            /// <summary>
            /// Orders by threshold; a null other sorts first.
            /// </summary>
            public int CompareTo(ActionCallback other)
            {
                if (ReferenceEquals(this, other))
                {
                    return 0;
                }

                if (other is null)
                {
                    return 1;
                }

                return Progress.CompareTo(other.Progress);
            }
        }
    }
}
