/*
 * Scales a set of child transforms in or out along per-object curves. Awake records each object's
 * starting scale. Each play swaps in a new ScalingAnimation on the loop manager, which drives
 * ScaleObjects with a progress from 0 to 1, or from 1 to 0 for despawn. When done, it calls the
 * finish action to unsubscribe itself.
 */
using Ralvevik.BlindTime.Update.Listeners;
using Ralvevik.BlindTime.Update.Managers;
using Ralvevik.BlindUtilities.Attributes;
using Ralvevik.BlindUtilities.DebugUtilities;
using System;
using UnityEngine;
using Zenject;

namespace Evdarel.Superweapons.KaliStorm
{
public sealed class KaliStormView : MonoBehaviour
{
    [SerializeField]
    [OneLineProperty]
    private ScalingInfo[] _scaledObjects;

    private ILoopManager _loopManager;
    private IUpdateable _scalingAnimation;
    /// <summary>
    /// Only the x component of each starting scale is kept, so every object is scaled uniformly
    /// from it.
    /// </summary>
    private float[] _originalScaleValues;
    private Action<float> _scaleAction;
    private Action _finishAction;

    [Inject]
    private void Init(ILoopManager loopManager)
    {
        _loopManager = loopManager.AssertNotNull();
    }

    public void PlaySpawnAnimation(float time)
    {
        PlayScaleAnimation(time, false);
    }

    public void PlayDespawnAnimation(float time)
    {
        PlayScaleAnimation(time, true);
    }

    private void PlayScaleAnimation(float time, bool isInversed)
    {
        // A running animation is removed first, so a despawn started mid-spawn takes over instead
        // of both writing the scale.
        if (_scalingAnimation != null)
            _loopManager.UnsubscribeTimeDependant(_scalingAnimation);

        _scalingAnimation = new ScalingAnimation(time, isInversed, _scaleAction, _finishAction);
        _loopManager.SubscribeTimeDependant(_scalingAnimation);
    }

    private void ScaleObjects(float t)
    {
        for (int i = 0; i < _scaledObjects.Length; i++)
        {
            var scalingInfo = _scaledObjects[i];
            // Scale equals the curve value at t times the starting scale, e.g. a curve value of
            // 0.5 on a starting scale of 2 gives 1 on every axis.
            scalingInfo.Transform.localScale = scalingInfo.Curve.Evaluate(t) * _originalScaleValues[i] * Vector3.one;
        }
    }

    private void Awake()
    {
        // Must run before any Play call, since the animations rely on these arrays and delegates.
        _originalScaleValues = new float[_scaledObjects.Length];
        for (int i = 0; i < _scaledObjects.Length; i++)
            _originalScaleValues[i] = _scaledObjects[i].Transform.localScale.x;

        _scaleAction = ScaleObjects;
        // Shared by every animation; it clears _scalingAnimation so the next play does not
        // unsubscribe a finished one.
        _finishAction = () =>
        {
            if (_scalingAnimation != null)
            {
                _loopManager.UnsubscribeTimeDependant(_scalingAnimation);
                _scalingAnimation = null;
            }
        };
    }

    [Serializable]
    private struct ScalingInfo
    {
        public Transform Transform;
        public AnimationCurve Curve;
    }

    private class ScalingAnimation : IUpdateable
    {
        private float TotalTimeInv { get; }

        private bool IsInversed { get; }

        private Action<float> ScaleAction { get; }

        private Action FinishAction { get; }

        private float _currentTime;

        public int UpdatePriority => 0;

        public ScalingAnimation(float totalTime, bool isInversed, Action<float> scaleAction, Action finishAction)
        {
            IsInversed = isInversed;
            ScaleAction = scaleAction;
            FinishAction = finishAction;

            // Stores the inverse so each update multiplies instead of divides. A time of zero
            // gives infinity, so the first update lands on the end value.
            TotalTimeInv = 1f / totalTime;
        }

        public void OnUpdate(float deltaTime)
        {
            // With a total time of 2 and frames of 0.5, progress grows by 0.25 per update. A
            // despawn therefore passes 0.75, 0.5 and 0.25, then 0.
            _currentTime += deltaTime * TotalTimeInv;

            if (_currentTime < 1f)
                ScaleAction(IsInversed ? 1f - _currentTime : _currentTime);
            else
            {
                // The last step snaps to the exact end value before finishing, so any overshoot
                // past 1 never reaches the curves.
                ScaleAction(IsInversed ? 0f : 1f);
                FinishAction();
            }
        }
    }
}
}
