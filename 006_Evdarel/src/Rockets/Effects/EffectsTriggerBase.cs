/*
 * Fires effect listeners for game actions in two ways. Listeners marked UseProgress are registered
 * per action as callbacks at a set progress value, and progress listeners get a live feed of the
 * action's Progress property. The remaining listeners are indexed in Awake by each action-type
 * flag and state, and fired by TriggerListeners. Effects play at this transform, or at the point
 * sampled from TrajectoryFollower's trajectory when one is set. Init must run before Awake, which
 * reads the injected listeners.
 */
using System;
using System.Collections.Generic;
using Ralvevik.BlindUtilities.DataUtilities;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Model;
using Evdarel.Easings;
using Evdarel.GameActions;
using UniRx;
using UnityEngine;
using Zenject;

namespace Evdarel.Rockets.Effects {
  public abstract class EffectsTriggerBase : MonoBehaviour, IEffectsTrigger {
    [Inject]
    private void Init(IActionCallbacksInput actionCallbacksInput, EffectsListener[] listeners,
        GameActionProgressListener[] progressListeners) {
      _actionCallbacksInput = actionCallbacksInput.AssertNotNull();
      _progressListeners = progressListeners.AssertNotNull();
      _allListeners = listeners.AssertNotNull();
    }

    public void SubscribeToActionProgress(IGameAction action, ICollection<IDisposable> subscriptions) {
      for (var i = 0; i < _progressListeners.Length; i++) {
        var listener = _progressListeners[i];

        // Only actions that narrow to the listener's type and are models have a Progress property
        // to read; others are skipped.
        if (action.WhenType(listener.ExpectedType) is not IModel model) {
          continue;
        }

        var subscription = model
            .GetProperty<float>("Progress")
            .Subscribe(progress => listener.OnProgress(progress));
        // The subscription goes into the caller's collection, which decides how long it lives.
        subscription.AddTo(subscriptions);
      }

      for (var i = 0; i < _allListeners.Length; i++) {
        var listener = _allListeners[i];

        if (!listener.UseProgress) {
          continue;
        }

        var narrowedAction = action.WhenType(listener.ExpectedType);
        if (narrowedAction == null) {
          continue;
        }

        // Position and orientation are sampled now, at registration, for the listener's progress
        // value, not when the callback fires.
        var (position, orientation) = GetTriggerPositionAndOrientation(listener.Progress);
        _actionCallbacksInput.AddCallback(narrowedAction, listener.Progress, () => listener.Trigger(position, orientation));
      }
    }

    public void TriggerListeners(GameActionType type, GameActionState state, float progress) {
      List<EffectsListener> listeners = null;

      // Only the first flag, in GetFlags order, that has an entry for this state is used;
      // listeners stored under later flags of a combined type do not fire.
      foreach (var flag in type.GetFlags()) {
        if (_listenersLookup.TryGetValue(new TypeStatePair(flag, state), out listeners)) {
          break;
        }
      }

      // No listener for any flag with this state, so there is nothing to fire.
      if (listeners == null) {
        return;
      }

      var (position, orientation) = GetTriggerPositionAndOrientation(progress);

      for (var i = 0; i < listeners.Count; i++) {
        listeners[i].Trigger(position, orientation);
      }
    }

    public ITrajectoryFollower TrajectoryFollower { get; set; }

    private void Awake() {
      // Capacity uses the listener count, though a single listener can add several keys.
      _listenersLookup = new Dictionary<TypeStatePair, List<EffectsListener>>(_allListeners.Length);

      for (var i = 0; i < _allListeners.Length; i++) {
        var listener = _allListeners[i];

        // Progress-based listeners are handled per action in SubscribeToActionProgress, so they
        // stay out of the lookup.
        if (listener.UseProgress) {
          continue;
        }

        // A listener with a combined type becomes reachable from each of its single flags, paired
        // with its own state.
        foreach (var flag in listener.ExpectedType.GetFlags()) {
          _listenersLookup.Add(new TypeStatePair(flag, listener.State), listener);
        }
      }
    }

    private (Vector3 position, Quaternion orientation) GetTriggerPositionAndOrientation(float progress) {
      // Without a follower, effects use this object's current position and rotation.
      if (TrajectoryFollower == null) {
        var t = transform;

        return (t.position, t.rotation);
      }

      // Progress goes straight to the trajectory sampler, which returns both position and
      // orientation for that point.
      return TrajectoryFollower.Trajectory.SampleWithTangentOrientation(progress);
    }

    private readonly struct TypeStatePair : IEquatable<TypeStatePair> {
      private readonly GameActionType _type;
      private readonly GameActionState _state;

      public TypeStatePair(GameActionType type, GameActionState state) {
        _type = type;
        _state = state;
      }

      public bool Equals(TypeStatePair other) {
        return _type == other._type && _state == other._state;
      }

      public override bool Equals(object obj) {
        return obj is TypeStatePair other && Equals(other);
      }

      public override int GetHashCode() {
        // Mixes both enum values; for example type 2 and state 1 give 2 * 397 = 794, then 794 ^ 1
        // = 795.
        return ((int)_type * 397) ^ (int)_state;
      }

      public static bool operator ==(TypeStatePair left, TypeStatePair right) {
        return left.Equals(right);
      }

      public static bool operator !=(TypeStatePair left, TypeStatePair right) {
        return !left.Equals(right);
      }
    }

    private IActionCallbacksInput _actionCallbacksInput;
    private Dictionary<TypeStatePair, List<EffectsListener>> _listenersLookup;
    private EffectsListener[] _allListeners;
    private GameActionProgressListener[] _progressListeners;
  }
}
