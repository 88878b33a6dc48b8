/*
 * Fades a rocket's renderers out over a set duration and then disposes whatever object was passed
 * to Disappear. Disappear swaps in replacement materials through the material replacer and
 * subscribes to the loop manager. Each OnUpdate writes an alpha of one minus progress into every
 * cached renderer's property block, then advances progress by deltaTime divided by the duration.
 * Once progress reaches one, the stored dispose action unsubscribes, reverts the materials, resets
 * progress and disposes the argument. Destroying the object mid-fade runs that same action.
 */
using System;
using Ralvevik.BlindTime.Update.Listeners;
using Ralvevik.BlindTime.Update.Managers;
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.VisualEffects.Utilities;
using Evdarel.VisualUtilities;
using UnityEngine;
using Zenject;

namespace Evdarel.Rockets.View
{
    [RequireComponent(typeof(RenderersCache))]
    public sealed class FadeOutView : MonoBehaviour, IDisappearView, IUpdateable
    {
        [SerializeField] private float _time;

        private ILoopManager _loopManager;
        private IMaterialReplacer _materialReplacer;
        private MaterialPropertyBlock _propertyBlock;
        private RenderersCache _renderersCache;
        /// <summary>
        /// Set by Disappear and cleared by the action itself when it runs, so cleanup happens once
        /// per Disappear whether OnUpdate or OnDestroy triggers it.
        /// </summary>
        private Action _disposeAction;
        private float _progress;
        /// <summary>
        /// Reciprocal of _time, computed in Awake. For example, a _time of 0.5 gives 2, so progress
        /// reaches one after half a second of accumulated deltaTime.
        /// </summary>
        private float _timeInv;

        public int UpdatePriority => 0;

        [Inject]
        private void Init(IMaterialReplacer materialReplacer, ILoopManager loopManager)
        {
            _materialReplacer = materialReplacer.AssertNotNull();
            _loopManager = loopManager.AssertNotNull();
        }

        public void Disappear(IDisposable disposable)
        {
            _disposeAction = () =>
            {
                _disposeAction = null;
                _loopManager.UnsubscribeTimeDependant(this);
                _materialReplacer.Revert(_renderersCache.Renderers);
                _progress = 0f;
                disposable.Dispose();
            };
            _materialReplacer.Replace(_renderersCache.Renderers);
            _loopManager.SubscribeTimeDependant(this);
        }

        public void OnUpdate(float deltaTime)
        {
            // The update on which progress crosses one only advances it, so the dispose runs on
            // the following update.
            if (_progress >= 1f)
            {
                _disposeAction?.Invoke();
                return;
            }

            for (int i = 0; i < _renderersCache.Renderers.Count; i++)
            {
                var renderer = _renderersCache.Renderers[i];
                renderer.GetPropertyBlock(_propertyBlock);
                _propertyBlock.SetFloat(ShaderIDs.Alpha, 1f - _progress);
                renderer.SetPropertyBlock(_propertyBlock);
            }
            _progress += deltaTime * _timeInv;
        }

        private void Awake()
        {
            _timeInv = 1f / _time;
            _renderersCache = GetComponent<RenderersCache>();
            _propertyBlock = new MaterialPropertyBlock();
        }

        private void OnDestroy() { _disposeAction?.Invoke(); }
    }
}
