/*
 * Animates the Iron Dome's appearance and its SAM launchers. Spawning scales the dome along a
 * curve over 40% of the duration, then scales the SAMs over the remaining 60%, swinging each SAM
 * from a half-turned pose to its rest pose. Despawning runs the same phases backward, stops every
 * trail and disposes the given object when the coroutine finishes. Only one appearance coroutine
 * runs at a time, because a new one stops the previous one. ShootAtTarget aims a single SAM and
 * then runs a command with that SAM's shoot origin.
 */
using System;
using System.Collections;
using Ralvevik.BlindTime.Coroutines;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Command;
using Evdarel.Data.ScriptableData;
using UnityEngine;
using Zenject;

namespace Evdarel.Superweapons.IronDome
{
    public sealed class IronDomeView : MonoBehaviour
    {
        [SerializeField]
        private CurveScriptable _scalingCurve;

        [SerializeField]
        private SamView[] _sams;

        /// <summary>
        /// The SAM phase's share of the duration. For a duration of 2, the dome scales over 0.8 s
        /// and the SAMs over 1.2 s.
        /// </summary>
        private const float SAMS_SCALING_TIME_RATIO = 0.6f;
        /// <summary>
        /// Handle of the running appearance coroutine, which is stopped before a new one starts and
        /// when the view is destroyed.
        /// </summary>
        private long _appearenceCoroutine;
        private ICoroutineDispatcher _coroutineDispatcher;
        /// <summary>
        /// Created once in Awake, so each animation reuses these delegates instead of converting
        /// the method groups again.
        /// </summary>
        private Action<float> _scaleDomeAction;
        private Action<float> _scaleSamsAction;
        private Quaternion[] _samInitialRotations;
        private Quaternion[] _samRegularRotations;
        private IronDomeTrail[] _trails;

        [Inject]
        private void Init(ICoroutineDispatcher coroutineDispatcher, IronDomeTrail[] trails)
        {
            _coroutineDispatcher = coroutineDispatcher.AssertNotNull();
            _trails = trails.AssertNotNull();
        }

        private void Awake()
        {
            _scaleDomeAction = ScaleDome;
            _scaleSamsAction = ScaleSams;
            _samInitialRotations = new Quaternion[_sams.Length];
            _samRegularRotations = new Quaternion[_sams.Length];
            for (var i = 0; i < _sams.Length; i++)
            {
                var currentRotation = _sams[i].transform.localRotation;
                _samRegularRotations[i] = currentRotation;
                // The start pose is the rest pose turned 180 degrees about the up axis of the
                // SAM's parent space.
                _samInitialRotations[i] = Quaternion.AngleAxis(180, Vector3.up) * currentRotation;
            }
        }

        public void EnableSams()
        {
            for (var i = 0; i < _sams.Length; i++)
            {
                _sams[i].PlayEnableAnimation();
            }
        }

        public void ShootAtTarget(int samIndex, Vector3 targetPosition, ICommand<Vector3> shootCommand)
        {
            // samIndex must fall within the _sams array.
            var sam = _sams[samIndex];
            sam.TargetAt(targetPosition);
            shootCommand.Execute(sam.ShootOrigin);
        }

        public void DisableSams()
        {
            for (var i = 0; i < _sams.Length; i++)
            {
                _sams[i].PlayDisableAnimation();
            }
        }

        public void PlaySpawnAnimation(float duration)
        {
            _coroutineDispatcher.Stop(_appearenceCoroutine);
            _appearenceCoroutine = _coroutineDispatcher.RunPausable(AppearAnimation(duration));
        }

        public void PlayDespawnAnimation(float duration, IDisposable disposable)
        {
            _coroutineDispatcher.Stop(_appearenceCoroutine);
            // The callback ignores its argument and disposes the given object once the disappear
            // coroutine has completed.
            _appearenceCoroutine = _coroutineDispatcher.RunPausable(DisappearAnimation(duration), _ => disposable.Dispose());
            for (var i = 0; i < _trails.Length; i++)
            {
                _trails[i].StopTrail();
            }
        }

        private IEnumerator AppearAnimation(float duration)
        {
            // The SAMs are set to curve time 0 before the dome phase, so they stay in that state
            // while the dome grows.
            ScaleSams(0f);
            yield return ScaleAnimation((1f - SAMS_SCALING_TIME_RATIO) * duration, false, _scaleDomeAction);
            yield return ScaleAnimation(SAMS_SCALING_TIME_RATIO * duration, false, _scaleSamsAction);
        }

        private IEnumerator DisappearAnimation(float duration)
        {
            yield return ScaleAnimation(SAMS_SCALING_TIME_RATIO * duration, true, _scaleSamsAction);
            yield return ScaleAnimation((1f - SAMS_SCALING_TIME_RATIO) * duration, true, _scaleDomeAction);
        }

        private IEnumerator ScaleAnimation(float totalTime, bool isBackward, Action<float> scaleAction)
        {
            // Steps time by Time.deltaTime until it passes totalTime, then makes one exact final
            // call. With a totalTime of 1 and steps of 0.3, the calls are 0, 0.3, 0.6, 0.9 and
            // then 1, or 1, 0.7, 0.4, 0.1 and then 0 when running backward.
            for (var time = 0f; time <= totalTime; time += Time.deltaTime)
            {
                var normalisedTime = time / totalTime;
                normalisedTime = isBackward ? 1 - normalisedTime : normalisedTime;
                scaleAction(normalisedTime);
                yield return null;
            }
            scaleAction(isBackward ? 0f : 1f);
        }

        private void ScaleDome(float t)
        {
            var scale = _scalingCurve.Curve.Evaluate(t);
            transform.localScale = scale * Vector3.one;
        }

        private void ScaleSams(float t)
        {
            for (var i = 0; i < _sams.Length; i++)
            {
                var samTransform = _sams[i].transform;
                var scale = _scalingCurve.Curve.Evaluate(t);
                samTransform.localScale = scale * Vector3.one;
                // The rotation uses the curve value rather than t, so it follows the same easing
                // as the scale. Quaternion.Slerp clamps this value to 0 to 1, so a curve that
                // overshoots does not turn the SAM past its rest pose.
                samTransform.localRotation = Quaternion.Slerp(_samInitialRotations[i], _samRegularRotations[i], scale);
            }
        }

        private void OnDestroy()
        {
            // Init may not have run if the object is destroyed before injection.
            if (_coroutineDispatcher != null) _coroutineDispatcher.Stop(_appearenceCoroutine);
        }
    }
}
