/*
 * Drives the Trident's visuals. It moves the body along an eased ascent while scrubbing an opening
 * animation by hand, toggles exhaust particles, hides fired rockets and forwards disappearance to
 * an injected view. Awake builds the animation control from the injected animator, so it relies on
 * Init having run, and OnDestroy disposes that control.
 */
using System;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.BlindUtilities.Science;
using Evdarel.Data.ScriptableData;
using Evdarel.Rockets.View;
using Evdarel.Utilities;
using UnityEngine;
using Zenject;
// ReSharper disable CheckNamespace

namespace Evdarel.Superweapons.Trident
{
	public sealed class TridentView : MonoBehaviour
	{
		[SerializeField]
		AnimationClip         _openAnimation;
		[SerializeField]
		GameObject[]          _rockets;
		[SerializeField]
		CurveScriptable       _ascensionCurve;
		[SerializeField, Range(0, 1)]
		float                 _ascensionAnimationThreshold;
		[SerializeField]
		ParticleSystem[] _exhaustParticles;

		Animator              _animator;
		Transform             _transform;

		[Inject]
		void Init(Animator animator, IDisappearView disappearView)
		{
			_disappearView = disappearView.AssertNotNull();

			_animator = animator.AssertNotNull();
		}
	
		ManualAnimationControl               _openAnimationControl;
		IDisappearView                       _disappearView;

		public void SetExhaustEnabled(bool isEnabled)
		{
			for (int i = 0; i < _exhaustParticles.Length; i++)
			{
				if (isEnabled) { _exhaustParticles[i].Play(); }
				else           { _exhaustParticles[i].Stop(); }
			}
		}
	
		public void Ascend(Vector3 from, Vector3 to, float progress)
		{
			// The curve eases only the position; the facing stays the straight from-to direction.
			var easedPosition = Vector3.Lerp(from, to, _ascensionCurve.Curve.Evaluate(progress));
			var forward       = (to - from).normalized;
			var look          = Quaternion.LookRotation(forward, forward.PickOrthogonal());

			_transform.SetPositionAndRotation(easedPosition, look);
			// The opening plays only past the threshold: with threshold 0.6, progress 0.8 samples
			// 0.2 / 0.4 = 0.5 of the clip.
			_openAnimationControl.Sample(Mathf.Clamp01(progress - _ascensionAnimationThreshold) / (1f - _ascensionAnimationThreshold));
		}

		public void OnRocketShot(int rocketsLeft)
		{
			for (int i = 0; i < _rockets.Length; i++)
			{
				// Rockets are hidden from the front: with 4 rockets and 1 left, indices 0 to 2 go
				// inactive and index 3 stays active.
				_rockets[i].SetActive(_rockets.Length - rocketsLeft <= i);
			}
		}

		public void Disappear(IDisposable disposable)
		{
			_disappearView.Disappear(disposable);
		}
		void Awake()
		{
			_transform            = transform;
			_openAnimationControl = new ManualAnimationControl(_animator, _openAnimation);
		}

		void OnDestroy()
		{
			_openAnimationControl.Dispose();
		}
	}
}
