/*
 * A ScriptableObject transition fades a UI target's CanvasGroup alpha over time, driven by frame
 * updates from the injected UpdateManager. Transition runs the given action at once, gets or adds
 * the target's CanvasGroup, sets alpha to the start value and subscribes; each OnUpdate then moves
 * alpha toward the end value and unsubscribes when the timer runs out. The start, end and inverse
 * duration are worked out once at injection from the serialized fields. Timer, target and group
 * live on the asset instance, so one asset can drive only one fade at a time.
 */
using System;
using Ralvevik.BlindTime.Update.Listeners;
using Ralvevik.BlindTime.Update.Managers;
using Evdarel.UiSystem.BaseTypes;
using UnityEngine;
using Zenject;

namespace Evdarel.UiImplementation.Transitions
{
    [CreateAssetMenu(fileName = "FadeTransition", menuName = "FS/UI/Transitions/Fade")]
    public class FadeTransition : UiTransition, IUpdateable
    {
        public int UpdatePriority => 0;

        /// <summary>
        /// Length of the fade in seconds; OnUpdate multiplies by its inverse instead of dividing.
        /// </summary>
        [SerializeField] private float _fadeDuration = default;
        /// <summary>
        /// When true the fade goes from 1 down to 0, otherwise from 0 up to 1.
        /// </summary>
        [SerializeField] private bool  _fadeOut      = default;

        private UpdateManager _updateManager       = null;

        /// <summary>
        /// Seconds left in the current fade; a value above zero also marks a fade in progress.
        /// </summary>
        private float     _timer;
        private Transform _currentTarget              = null;
        private CanvasGroup _canvasGroup                = null;

        private float _startValue;
        private float _endValue;
        private float _fadeDurationInverted;

        [Inject]
        private void Construct(UpdateManager updateManager)
        {
            _updateManager = updateManager;
            // Computed once here, so changing the serialized values after injection does not
            // change these three fields.
            _fadeDurationInverted = 1 / _fadeDuration;
            _startValue = _fadeOut ? 1 : 0;
            _endValue = _fadeOut ? 0 : 1;
        }
        
        public override void Transition(Transform target, Action initialAction)
        {
            // The action runs before the fade starts, not after it ends.
            initialAction?.Invoke();
            
            // The group is cached per target and fetched again when the target changes.
            if (_canvasGroup == null || _currentTarget != target)
            {
                // A fade still running on the previous target ends at once instead of staying half done.
                if (_canvasGroup != null && _timer > 0f)
                    _canvasGroup.alpha = _endValue;
                _currentTarget = target;
                _canvasGroup = target.GetComponent<CanvasGroup>();

                // A target without a CanvasGroup is given one, so the fade can always set alpha.
                if (_canvasGroup == null)
                    _canvasGroup = target.gameObject.AddComponent<CanvasGroup>();
            }

            // Every call restarts from the start value, even on the same target mid-fade.
            _canvasGroup.alpha = _startValue;
            _timer = _fadeDuration;
            
            // Frame updates begin here and stop in OnUpdate once the timer reaches zero.
            _updateManager.Subscribe(this);
        }

        public void OnUpdate(float deltaTime)
        {
            _timer -= deltaTime;

            if (_timer > 0f)
            {
                // The lerp factor is the fraction of time left, so alpha moves from start to end.
                // Example: duration 0.5, fading out, 0.2 s elapsed: timer 0.3, factor 0.6, alpha =
                // Lerp(0, 1, 0.6) = 0.6.
                _canvasGroup.alpha = Mathf.Lerp(_endValue, _startValue, _timer * _fadeDurationInverted);
            }
            else
            {
                // Snaps to the exact end value, since the last frame's step usually overshoots
                // past zero.
                _canvasGroup.alpha = _endValue;
                _updateManager.Unsubscribe(this);
            }
        }
    }
}
