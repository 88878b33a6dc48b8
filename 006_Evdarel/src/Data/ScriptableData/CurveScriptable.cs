/*
 * Editor-created asset that exposes one serialized AnimationCurve read-only at runtime, listed
 * under the Game Data category.
 */
using Evdarel.Attributes;
using UnityEngine;

namespace Evdarel.Data.ScriptableData {
    [CreateAssetMenu(menuName = "Scriptables/Curve", fileName = "Curve", order = 0)]
    [ScriptableCategory("Game Data")]
    public class CurveScriptable : ScriptableObject {
        [SerializeField]
        private AnimationCurve _curve;

        public AnimationCurve Curve => _curve;
    }
}
