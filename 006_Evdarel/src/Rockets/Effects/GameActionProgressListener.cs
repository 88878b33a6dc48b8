/*
 * Base for components that receive a progress value for actions matching a serialized type.
 */
using Evdarel.GameActions;
using UnityEngine;

namespace Evdarel.Rockets.Effects {
  public abstract class GameActionProgressListener : MonoBehaviour {
    public GameActionType ExpectedType => _expectedType;

    public abstract void OnProgress(float progress);

    [SerializeField]
    private GameActionType _expectedType;
  }
}
