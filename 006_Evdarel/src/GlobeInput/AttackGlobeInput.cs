/*
 * Binds the attack gesture recognizer to contextual globe input. Each expectation copies its hold
 * time and distance threshold into the recognizer. Each gesture update first runs the shared tap
 * handling, then reports the start of an attack on a valid hit and an interruption when the
 * gesture fails.
 */
using DigitalRubyShared;
using JetBrains.Annotations;
using UnityEngine;

namespace Evdarel.GlobeInput
{
	[UsedImplicitly]
	public sealed class AttackGlobeInput : ContextualGlobeInput<AttackInputData, AttackConfirmGestureRecognizer>
	{
		#region Flow

		public AttackGlobeInput(Camera raycastCamera, IContextualInputSettings contextualInputSettings,
			FingersScript fingersScript, AttackConfirmGestureRecognizer gestureRecognizer)
			: base(raycastCamera, contextualInputSettings, fingersScript, gestureRecognizer)
		{
		}

		public override void ExpectInput(AttackInputData constraint, System.Action<InputSignal> onPassed,
			System.Action onFailed)
		{
			base.ExpectInput(constraint, onPassed, onFailed);
			// Assigned after base.ExpectInput has resumed input, so the new thresholds take effect
			// from the next touch event.
			GestureRecognizer.MinimumSeconds = constraint.AttackMinimumSeconds;
			GestureRecognizer.DistanceThreshold = constraint.AttackDistanceThreshold;
		}

		protected override void OnGestureStateUpdated(GestureRecognizer gesture)
		{
			HandleTapGesture(gesture);
			Vector2 screenPos = new Vector2(gesture.FocusX, gesture.FocusY);

			// StartAction fires only when the gesture begins over a raycast hit whose object
			// passes ValidationPredicate.
			if (InputData.StartAction != null && gesture.State == GestureRecognizerState.Began
				&& RaycastFromScreenPos(screenPos, out RaycastHit hit)
				&& InputData.ValidationPredicate(hit.transform.gameObject))
			{
				InputData.StartAction?.Invoke(new InputSignal(hit.transform.gameObject, hit.point));
			}

			if (gesture.State == GestureRecognizerState.Failed)
			{
				InputData.InterruptAction?.Invoke();
			}
		}
		#endregion
	}
}
