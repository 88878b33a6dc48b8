using UnityEngine;

namespace Evdarel.Rockets.Movement
{
    /// <summary>
    /// Flight shapes by globe distance (a fraction of half the circumference): a rocket's peak
    /// height above the surface and its steepness (1 keeps the arc's controls, 0 flattens it), and
    /// the cruising height of planes.
    /// </summary>
    [CreateAssetMenu(fileName = "RocketsMovementData", menuName = "FS/Data/RocketsMovementData")]
    public sealed class RocketsMovementData : ScriptableObject, IRocketsMovementData, IPlaneMovementData
    {
        [SerializeField] private AnimationCurve _maximumHeight = new AnimationCurve();
        [SerializeField] private AnimationCurve _steepness = new AnimationCurve();
        [SerializeField] private float _planeHeight;

        public float Height => _planeHeight;

        public float GetMaximumHeight(float globeDistance) => _maximumHeight.Evaluate(globeDistance);

        public float GetSteepness(float globeDistance) => Mathf.Clamp01(_steepness.Evaluate(globeDistance));
    }
}
