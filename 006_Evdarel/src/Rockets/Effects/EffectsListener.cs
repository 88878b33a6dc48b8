using Evdarel.GameActions;
using UnityEngine;

namespace Evdarel.Rockets.Effects {
  /// <summary>
  /// An effect fired by an effects trigger: either when an action of ExpectedType enters State,
  /// or, with UseProgress, when that action reaches Progress.
  /// </summary>
  public abstract class EffectsListener : MonoBehaviour {
    public GameActionType ExpectedType => _expectedType;
    public GameActionState State => _state;
    public bool UseProgress => _useProgress;
    public float Progress => _progress;

    public abstract void Trigger(Vector3 position, Quaternion orientation);

    [SerializeField]
    private GameActionType _expectedType = GameActionType.Attack;
    [SerializeField]
    private GameActionState _state;
    [SerializeField]
    private bool _useProgress;
    [SerializeField, Range(0f, 1f)]
    private float _progress;
  }
}
