/*
 * Designer-editable asset, created from the asset menu, that holds the read-only parameters of one
 * kind of shake.
 */
using UnityEngine;

namespace Evdarel.Screenshakes
{
    [CreateAssetMenu(
        menuName = "FS/Screenshake Preset",
        fileName = "Screenshake Preset",
        order = 10)]
    public sealed class ScreenshakePreset : ScriptableObject
    {
        [SerializeField]
        private float _intensity;
        public float Intensity => _intensity;

        [SerializeField]
        private float _roughness;
        public float Roughness => _roughness;

        [SerializeField]
        private float _time;
        /// <summary>
        /// Lifetime of a shake in the units of the update delta time. It also divides the timer to
        /// give the ShakeCurve input.
        /// </summary>
        public float Time => _time;

        [SerializeField]
        private AnimationCurve _shakeCurve;
        public AnimationCurve ShakeCurve => _shakeCurve;

        [SerializeField]
        private float _maxDistance;
        /// <summary>
        /// Divisor that turns the angle computed by the instance into the DistanceCurve input.
        /// </summary>
        public float MaxDistance => _maxDistance;

        [SerializeField]
        private AnimationCurve _distanceCurve;
        public AnimationCurve DistanceCurve => _distanceCurve;
    }
}
