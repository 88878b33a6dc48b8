/*
 * Fades a rocket's renderers into and out of a stealth look. Enter swaps in replacement materials,
 * hides trails and subscribes to the update loop. Each update then writes an alpha sampled from
 * the fade curve into every renderer's property block until the fade finishes. Exit re-enables
 * trails and runs the same curve backwards, reverting the materials once the fade completes. Init
 * must run before Enter or Exit.
 */
using System;
using Ralvevik.BlindTime.Update.Listeners;
using Ralvevik.BlindTime.Update.Managers;
using Evdarel.Data.ScriptableData;
using Evdarel.VisualEffects.Utilities;
using Evdarel.VisualUtilities;
using NotNullAttribute = JetBrains.Annotations.NotNullAttribute;

namespace Evdarel.Rockets.View
{
    using JetBrains.Annotations;
    using Zenject;
    using UnityEngine;
    using Ralvevik.BlindUtilities.DebugUtilities;

    public sealed class StealthView : MonoBehaviour, IUpdateable
    {
        [SerializeField] private RenderersCache _renderers;
        [SerializeField] private CurveScriptable _fadeCurve;
        [SerializeField] private float _fadeTime;

        private IMaterialReplacer _materialReplacer;
        private ILoopManager _updateManager;
        private MaterialPropertyBlock _propertyBlock;
        private TrailRenderer[] _trails;

        private float _timer;
        private bool _stealth;

        public int UpdatePriority => 0;

        [Inject]
        public void Init([NotNull] IMaterialReplacer materialReplacer, [NotNull] ILoopManager updateManager, [NotNull] TrailRenderer[] trails)
        {
            _trails = trails.AssertNotNull();
            _materialReplacer = materialReplacer.AssertNotNull();
            _updateManager = updateManager.AssertNotNull();
            _propertyBlock = new MaterialPropertyBlock();
        }

        public void Enter()
        {
            if (!_stealth)
            {
                _stealth = true;

                _materialReplacer.Replace(_renderers.Renderers);
                SetTrailsActive(false);
                _updateManager.SubscribeTimeDependant(this);
            }
        }

        public void Exit()
        {
            if (_stealth)
            {
                _stealth = false;
                // Mirrors the elapsed time so an interrupted fade reverses from the same alpha.
                // With _fadeTime 1 and 0.3 s into entering, _timer becomes 0.7 and evaluation
                // resumes at 1 - 0.7 = 0.3; after a finished enter, it clamps to 0.
                _timer = Mathf.Clamp(_fadeTime - _timer, 0, _fadeTime);

                SetTrailsActive(true);
                _updateManager.SubscribeTimeDependant(this);
            }
        }

        public void OnUpdate(float deltaTime)
        {
            _timer += deltaTime;

            var normalizedTime = _timer / _fadeTime;
            var evaluationTime = _stealth ? normalizedTime : 1f - normalizedTime;
            // Alpha is 1 minus the curve sample, floored at 0 but not capped above.
            var curveSample = Mathf.Max(1f - _fadeCurve.Curve.Evaluate(evaluationTime), 0f);

            var renderers = _renderers.Renderers;

            for (int i = 0; i < renderers.Count; ++i)
            {
                // Reading the block first keeps each renderer's other overrides, and only Alpha is
                // replaced; one shared block is reused for all renderers.
                renderers[i].GetPropertyBlock(_propertyBlock);
                _propertyBlock.SetFloat(ShaderIDs.Alpha, curveSample);
                renderers[i].SetPropertyBlock(_propertyBlock);
            }

            // On the stealth side the timer and the replaced materials stay as they are; only a
            // finished exit resets _timer and reverts the materials.
            if (normalizedTime >= 1f)
            {
                _updateManager.UnsubscribeTimeDependant(this);

                if (!_stealth)
                {
                    _timer = 0f;
                    _materialReplacer.Revert(renderers);
                }
            }
        }

        private void SetTrailsActive(bool isActive)
        {
            for (int i = 0; i < _trails.Length; ++i)
            {
                _trails[i].enabled = isActive;
            }
        }

        private void OnDestroy()
        {
            _updateManager.UnsubscribeTimeDependant(this);
        }
    }
}
