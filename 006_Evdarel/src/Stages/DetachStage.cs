/*
 * A stage action that detaches one part, fades it out and lets it fall. Init must run first,
 * because it creates the detach helper and stores the services. Prepare re-enables the element,
 * resets the timer and velocity, creates a new completion subject and starts the particles.
 * Execute then detaches the part, stops the particles, replaces its materials and subscribes to
 * updates. Each OnUpdate lowers alpha along a curve and moves the element. When the timer reaches
 * the fade time, it unsubscribes, hides the element and completes the subject. Unzombify reverses
 * the detach and the material swap.
 */
using System;
using Ralvevik.BlindTime.Update.Listeners;
using Ralvevik.BlindTime.Update.Managers;
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.Rockets.ViewZombies;
using Evdarel.Utilities;
using Evdarel.VisualEffects.Utilities;
using Evdarel.VisualUtilities;
using UniRx;
using UnityEngine;
using Zenject;

namespace Evdarel.Stages
{
    [Serializable]
    public sealed class DetachStage : IStageAction, IUpdateable
    {
        /// <summary>
        /// Radians per second that the fall direction turns toward the down vector. At 0.4, a full
        /// 90 degree turn takes about 3.9 s.
        /// </summary>
        private const float FALL_CONVERGENCE = 0.4f;

        [SerializeField]
        [Range(0f, 1f)]
        private float _triggerProgress = 0f;

        [SerializeField]
        private StageElement _stageElement = null;

        [SerializeField]
        private float _fadeTime = 0f;

        [SerializeField]
        private Data.ScriptableData.CurveScriptable _fadeCurve = null;

        [SerializeField]
        private float _fallSpeed = 0f;

        [SerializeField]
        [Range(0f, 1f)]
        private float _fallDamp = 0f;

        private DetachObject _detachObject = null;
        private IMaterialReplacer _materialReplacer = null;
        private ILoopManager _updateManager = null;
        
        private float _timer = 0f;
        private Vector3 _fallDirection = Vector3.zero;
        private Vector3 _downVector = Vector3.zero;
        private float _fallVelocity = 0.0f;
        private AsyncSubject<Unit> _completion = null;
        private MaterialPropertyBlock _propertyBlock = null;

        
        public float TriggerProgress => _triggerProgress;
        public int UpdatePriority => 0;
        public IObservable<Unit> WaitForCompletion => _completion;


        [Inject]
        public void Init(IMaterialReplacer materialReplacer, ILoopManager updateManager)
        {
            _propertyBlock = new MaterialPropertyBlock();
            _materialReplacer = materialReplacer.AssertNotNull();
            _updateManager = updateManager.AssertNotNull();
            _detachObject = new DetachObject(_stageElement.transform);
        }


        public void Prepare()
        {
            _stageElement.gameObject.SetActive(true);
            _completion = new AsyncSubject<Unit>();
            _timer = 0f;
            _fallVelocity = 0f;

            for (var i = 0; i < _stageElement.Particles.Count; i++)
            {
                _stageElement.Particles[i].Play();
            }
        }


        public void Execute()
        {
            _detachObject.Detach();

            for (var i = 0; i < _stageElement.Particles.Count; i++)
            {
                _stageElement.Particles[i].Stop();
            }

            _materialReplacer.Replace(_stageElement.Renderers);

            var elementTransform = _stageElement.transform;

            // Down means toward the world origin, taken from the negated position, not world -Y.
            _downVector = -elementTransform.position.normalized;
            _fallDirection = -elementTransform.up;
            
            _updateManager.SubscribeTimeDependant(this);
        }
        

        public void Unzombify()
        {
            // Stops updates first, so OnUpdate cannot move or fade the element after it is
            // reattached.
            _updateManager.UnsubscribeTimeDependant(this);

            _detachObject.Reattach();
            _materialReplacer.Revert(_stageElement.Renderers);
        }


        public void OnUpdate(float deltaTime)
        {
            _timer += deltaTime;
            // frac starts near 0 and reaches 1 after _fadeTime seconds. With fadeTime 2 and 0.5 s
            // elapsed, frac is 0.25, and alpha is 1 minus the curve value there, clamped at 0. A
            // zero fade time with a positive deltaTime gives infinity and finishes on the first
            // update.
            var frac = _timer / _fadeTime;
            var inverseProgress = Mathf.Max(1f - _fadeCurve.Curve.Evaluate(frac), 0f);

            for (var i = 0; i < _stageElement.Renderers.Count; i++)
            {
                var renderer = _stageElement.Renderers[i];

                // Reads each renderer's existing block first, so only alpha changes and its other
                // per-renderer values stay.
                renderer.GetPropertyBlock(_propertyBlock);
                _propertyBlock.SetFloat(ShaderIDs.Alpha, inverseProgress);
                renderer.SetPropertyBlock(_propertyBlock);
            }
            
            // Velocity is a distance per frame: it gains _fallSpeed*deltaTime, is then damped, and
            // is added to the position without deltaTime.
            _fallVelocity += _fallSpeed * deltaTime;
            _fallVelocity *= _fallDamp;
            
            var vec = _fallDirection * _fallVelocity;
            _stageElement.transform.position += vec;
            
            _fallDirection = Vector3.RotateTowards(_fallDirection, _downVector, FALL_CONVERGENCE * deltaTime, 1f);

            // Checked after fading and moving, so the last frame still applies both before the
            // element is hidden.
            if (frac >= 1f)
            {
                _updateManager.UnsubscribeTimeDependant(this);
                _stageElement.gameObject.SetActive(false);
                // Emits a single value and completes the AsyncSubject, which StageView gathers
                // through WaitForCompletion.
                _completion.OnCompletedWithValue(Unit.Default);
            }
        }


        public void Dispose()
        {
            _updateManager.UnsubscribeTimeDependant(this);
        }
    }

    /// <summary>
    /// IStageView whose SetupStages ignores the given action.
    /// </summary>
    public class NullStageView : IStageView
    {
        public void SetupStages(Evdarel.GameActions.IGameAction action)
        {
        }
    }
}
