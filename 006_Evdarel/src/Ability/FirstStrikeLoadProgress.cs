/*
 * Reports a superpower's readiness for a first strike as a cooldown-type game action. Its Progress
 * is the lowest of the incoming value, the fraction of ready silo rockets over the required
 * threshold, and a fixed-time cooldown's progress. The constructor observes silo changes of the
 * superpower's nations and follows the nation storage, so nations of this owner that are added or
 * removed are observed or dropped; each silo change recounts. ResetCooldown swaps in a new
 * fixed-time action whose progress also feeds the Progress setter, which sets State and may fire a
 * tutorial step.
 */
using System;
using System.Collections.Generic;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Model;
using Ralvevik.MVRP.Storage;
using Evdarel.Nations;
using Evdarel.Superpowers;
using Evdarel.Application;
using Evdarel.Data;
using Evdarel.GameActions;
using Evdarel.Session;
using Evdarel.Tutorial;
using JetBrains.Annotations;
using UniRx;
using UnityEngine;
using Zenject;

namespace Evdarel.Ability
{
    [UsedImplicitly]
    public sealed class FirstStrikeLoadProgress : NullModel, IGameAction
    {
        public int Owner { get; }

        /// <summary>
        /// Returns 1 while the cooldown lags behind the rocket fraction (for example, cooldown 0.3
        /// and rockets 0.5) and 0 otherwise. With no cooldown set, the lifted comparison is false
        /// and the result is 0.
        /// </summary>
        public float Duration => FixedTimeCooldown?.Progress < _rocketsProgress ? 1f : 0f;

        public float SpeedMultiplier { get; set; }

        public GameActionType Type => GameActionType.Cooldown;

        public bool IsActive { get; set; }

        public GameActionState State
        {
            get => _state.Value;
            set => _state.Value = value;
        }

        public float Progress
        {
            get => _progress.Value;
            set
            {
                // 1 is used when no cooldown is set. With rockets 3 of 5 (0.6) and a cooldown
                // update of 0.8, the stored value is 0.6 and State stays InProgress. Completed
                // needs both sources at 1.
                value = Mathf.Min(value, _rocketsProgress, FixedTimeCooldown?.Progress ?? 1f);
                _progress.Value = value;
                State = value >= 1f ? GameActionState.Completed : GameActionState.InProgress;
                // The tutorial step fires only for the local player's superpower, and on every
                // completed update, not just the first.
                if (_allowTutorial && _localPlayer && State == GameActionState.Completed)
                {
                    _tutorialTrigger.TriggerTutorialSequence(TutorialStepId.FirstStrike1);
                }
            }
        }

        public IGameAction FixedTimeCooldown { get; private set; }
        public IList<IGameAction> InnerActions { get; } = new List<IGameAction>();

        public FirstStrikeLoadProgress(
            ISuperpower superpower,
            IEntitiesStorage<INation> nationsStorage,
            ISingletonStorage<ISession> sessionStorage,
            ITutorialTrigger tutorialTrigger,
            StaticData staticData)
        {
            Owner = superpower.StaticData.SuperpowerId;
            _nationsStorage = nationsStorage;
            _superpower = superpower.AssertNotNull(nameof(superpower));
            // Compares the session's selected superpower with this owner to decide whether the
            // tutorial applies.
            _localPlayer = sessionStorage.AssertNotNull(nameof(sessionStorage)).Value.GameSessionDescription.SelectedSuperpower == Owner;
            _tutorialTrigger = tutorialTrigger.AssertNotNull(nameof(tutorialTrigger));
            _requiredRockets = staticData.AssertNotNull(nameof(staticData)).FirstStrikeThreshold;
            _progress = new ReactiveProperty<float>();
            _state = new ReactiveProperty<GameActionState>();
            _disposables = new DictionaryDisposable<int, IDisposable>();
            foreach (INation nation in _superpower.Nations)
            {
                ObserveNation(nation);
            }

            // Set only after the nations are observed, so any Progress update raised while the
            // constructor subscribes cannot trigger the tutorial.
            _allowTutorial = true;

            _nationsStorage.Added += OnNationAdded;
            _nationsStorage.Removed += OnNationRemoved;
        }

        public bool IsParent => false;
        public bool IsChild => false;

        public IGameAction WhenType(GameActionType type)
        {
            return this;
        }

        public void Pause(bool isPaused)
        {
        }

        public void Interrupt()
        {
        }

        public void OnAddedToStorage()
        {
        }

        /// <summary>
        /// TProperty must be float for "Progress" and GameActionState for "State"; any other type
        /// fails the cast at run time.
        /// </summary>
        public override IObservable<TProperty> GetProperty<TProperty>(string label)
        {
            switch (label)
            {
                case "Progress":
                    return (IObservable<TProperty>) _progress;
                case "State":
                    return (IObservable<TProperty>) _state;
                default:
                    return base.GetProperty<TProperty>(label);
            }
        }

        public override void Dispose()
        {
            _nationsStorage.Added -= OnNationAdded;
            _nationsStorage.Removed -= OnNationRemoved;
            _disposables.Dispose();
            _progress.Dispose();
            base.Dispose();
        }

        public void ResetCooldown(IGameAction action)
        {
            // Drops the previous cooldown's subscription so that only the newest fixed-time action
            // drives Progress.
            _cooldownSubscription?.Dispose();
            FixedTimeCooldown = action;
            _cooldownSubscription = FixedTimeCooldown.GetProperty<float>("Progress").Subscribe(v => { Progress = v; });
        }

        /// <summary>
        /// Adapter for the silo-change stream: it recounts with no nation excluded.
        /// </summary>
        private void CountRockets(Unit unit) => CountRockets(null);

        /// <summary>
        /// Sums ready rockets across the superpower's nations, skipping the one being removed, and
        /// stops once the threshold is met. Only the last nation counted can push the total past
        /// the threshold: with a threshold of 5, counts of 4 then 3 give 7 and a fraction of 1.4.
        /// </summary>
        private void CountRockets(INation removed)
        {
            var rockets = 0;
            for (var i = 0; i < _superpower.Nations.Count; i++)
            {
                INation nation = _superpower.Nations[i];
                if (nation == removed)
                {
                    continue;
                }
                rockets += nation.Silos.Ready;
                if (rockets >= _requiredRockets)
                {
                    break;
                }
            }

            // _requiredRockets is a float, so this divides in floating point: 3 ready rockets of 5
            // required gives 0.6, not 0.
            _rocketsProgress = rockets / _requiredRockets;
            Progress = _rocketsProgress;
        }

        private void OnNationAdded(INation added)
        {
            if (added.Owner != _superpower.StaticData.SuperpowerId)
            {
                return;
            }

            ObserveNation(added);
        }

        private void OnNationRemoved(INation removed)
        {
            if (removed.Owner != _superpower.StaticData.SuperpowerId)
            {
                return;
            }
            StopObservingNation(removed);
            // The storage reports the removal before the superpower drops the nation from its list.
            CountRockets(removed);
        }

        private void ObserveNation(INation nation)
        {
            // Keyed by graph id so the subscription can be found and disposed when that nation is
            // removed.
            _disposables[nation.GraphId] = nation.Silos.Changed.Subscribe(CountRockets);
        }

        private void StopObservingNation(INation nation)
        {
            _disposables[nation.GraphId].Dispose();
            _disposables.Remove(nation.GraphId);
        }

        [UsedImplicitly]
        public class Factory : PlaceholderFactory<ISuperpower, FirstStrikeLoadProgress>
        {
        }

        private readonly ISuperpower _superpower;
        private readonly IEntitiesStorage<INation> _nationsStorage;
        private readonly ITutorialTrigger _tutorialTrigger;
        private readonly float _requiredRockets;
        private readonly DictionaryDisposable<int, IDisposable> _disposables;

        private readonly ReactiveProperty<float> _progress;
        private readonly ReactiveProperty<GameActionState> _state;
        private bool _localPlayer;
        private bool _allowTutorial;
        private IDisposable _cooldownSubscription;
        private float _rocketsProgress;
    }
}
