/*
 * Read-only asset holding the open, close and reposition durations, the open delay and the open
 * curve for radial buttons. The installer binds one instance as a singleton so other classes can
 * inject it.
 */
using UnityEngine;

namespace Evdarel.UiImplementation.RadialUi
{
    [CreateAssetMenu(menuName = "FS/UI/RadialButtonAnimation")]
    public class RadialButtonAnimationData : ScriptableObject
    {
        [SerializeField]
        private float _openTime;
        [SerializeField]
        private float _closeTime;
        [SerializeField]
        private float _repositionTime;

        [SerializeField]
        private float _openDelay;

        [SerializeField]
        private AnimationCurve _openCurve;

        public float OpenTime => _openTime;
        public float CloseTime => _closeTime;
        public float RepositionTime => _repositionTime;
        public float OpenDelay => _openDelay;
        public AnimationCurve OpenCurve => _openCurve;
    }
}
