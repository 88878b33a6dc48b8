/*
 * Smoothly animates a normalized hit-points value into a shader property on the cached renderers.
 * SetNormalizedHitPoints records the target and subscribes to the loop manager only when the
 * current value differs from it. Each OnUpdate moves the current value a fixed fraction toward the
 * target and pushes it to every renderer. It unsubscribes once the two values are approximately
 * equal.
 */
using Ralvevik.BlindTime.Update.Listeners;
using Ralvevik.BlindTime.Update.Managers;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.BlindUtilities.Science;
using Evdarel.VisualUtilities;
using UnityEngine;
using Zenject;

namespace Evdarel.Rockets.View
{
    public sealed class OffenderHitPointsView : MonoBehaviour, IUpdateable
    {
        [SerializeField] private RenderersCache _renderers;
        /// <summary>
        /// Fraction of the remaining gap closed on each update, regardless of deltaTime. For
        /// example, with 0.25, a current value of 1 moving toward a target of 0.5 becomes 0.875,
        /// then 0.781, and so on.
        /// </summary>
        [SerializeField, Range(0.01f, 1f)] private float _effectSmoothing;

        private MaterialPropertyBlock _propertyBlock;
        private ILoopManager _updateManager;
        /// <summary>
        /// Starts at zero, so a first target of 1 animates up from zero.
        /// </summary>
        private float _currentHitPoints;
        private float _targetHitPoints;
        public int UpdatePriority => 0;

        [Inject]
        public void Init(ILoopManager updateManager)
        {
            _updateManager = updateManager.AssertNotNull();
            // The property block is created here and not in Awake, so Init must run before any
            // OnUpdate.
            _propertyBlock = new MaterialPropertyBlock();
        }
        
        public void SetNormalizedHitPoints(float hitPoints)
        {
            _targetHitPoints = hitPoints;
            if (BlindMath.ApproximatelyZero(_currentHitPoints - _targetHitPoints) == false)
            {
                _updateManager.SubscribeTimeDependant(this);
            }
        }


        public void OnUpdate(float deltaTime)
        {
            _currentHitPoints = Mathf.Lerp(_currentHitPoints, _targetHitPoints, _effectSmoothing);
            _propertyBlock.SetFloat(ShaderIDs.HitPointsNormalized, _currentHitPoints);
            if (BlindMath.ApproximatelyZero(_currentHitPoints - _targetHitPoints))
            {
                _updateManager.UnsubscribeTimeDependant(this);
            }
            for (int i = 0; i < _renderers.Renderers.Count; i++)
            {
                _renderers.Renderers[i].SetPropertyBlock(_propertyBlock);
            }
        }

        public void OnDestroy() { _updateManager.UnsubscribeTimeDependant(this); }
    }
}
