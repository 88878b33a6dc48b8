/*
 * Editor-created asset exposing one serialized float read-only at runtime, listed under the Game
 * Data category.
 */
using Evdarel.Attributes;
using UnityEngine;

namespace Evdarel.Data.ScriptableData {
    [CreateAssetMenu(menuName = "Scriptables/Float", fileName = "Float", order = 1)]
    [ScriptableCategory("Game Data")]
    public class FloatScriptable : ScriptableObject {
        [SerializeField]
        private float _float;

        public float Float => _float;
    }
}
