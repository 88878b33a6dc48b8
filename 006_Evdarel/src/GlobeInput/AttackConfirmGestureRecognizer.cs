/*
 * Recognizes a press-and-hold on the globe that stays near its start point. A release within
 * MinimumSeconds inside DistanceThreshold keeps the gesture Executing and clears the first-touch
 * flag, a hold of at least MinimumSeconds ends it, and moving past the threshold fails it. The
 * start time and the first-touch flag carry over between touches and are reset whenever the state
 * becomes Failed or Ended.
 */
using System.Collections.Generic;
using DigitalRubyShared;
using UnityEngine;

namespace Evdarel.GlobeInput
{
	public sealed class AttackConfirmGestureRecognizer : GestureRecognizer
	{
		#region Members

		/// <summary>
		/// Time.time when the current hold began; TouchesEnded compares the elapsed time against
		/// MinimumSeconds.
		/// </summary>
		private float _startTime;
		private bool _firstTouch = true; // the first touch begins a gesture

		#endregion

                
                
		#region Properties

		public float MinimumSeconds { get; set; }
		public float DistanceThreshold { get; set; }

		#endregion

                
                
		#region BaseCalls

		public AttackConfirmGestureRecognizer() => ClearTrackedTouchesOnEndOrFail = true;

		#endregion

                
                
		#region Flow

		protected override void TouchesBegan(IEnumerable<GestureTouch> touches)
		{
			CalculateFocus(CurrentTrackedTouches);

			// Restarts timing on a first touch, while still under MinimumSeconds since the
			// recorded start, or once the focus has moved past the threshold; otherwise a later
			// touch after a quick release continues Executing.
			if (_firstTouch || Time.time - _startTime < MinimumSeconds
				|| Distance(DistanceX, DistanceY) > DistanceThreshold)
			{
				// Recomputes the focus with its reset flag set before recording the new start time
				// and start locations.
				CalculateFocus(CurrentTrackedTouches, true);
				_firstTouch = true;
				_startTime = Time.time;
				SetState(GestureRecognizerState.Began);
				TrackCurrentTrackedTouchesStartLocations();
			}
			else
			{
				SetState(GestureRecognizerState.Executing);
			}
		}

		protected override void StateChanged()
		{
			base.StateChanged();

			if (State == GestureRecognizerState.Failed || State == GestureRecognizerState.Ended)
			{
				_firstTouch = true;
			}
		}

		protected override void TouchesMoved()
		{
			CalculateFocus(CurrentTrackedTouches);

			float distance = Distance(DistanceX, DistanceY);

			SetState(distance < DistanceThreshold
				         ? GestureRecognizerState.Executing
				         : GestureRecognizerState.Failed);
		}

		protected override void TouchesEnded()
		{
			// Example with MinimumSeconds 0.5: a release at 0.2 s within the threshold keeps
			// Executing, and a release at 0.6 s ends the gesture.
			if (Time.time - _startTime < MinimumSeconds)
			{
				float distance = Distance(DistanceX, DistanceY);

				if (_firstTouch && distance < DistanceThreshold)
				{
					_firstTouch = false;
					SetState(GestureRecognizerState.Executing);
				}
				else
				{
					SetState(GestureRecognizerState.Failed);
				}
			}
			else
			{
				CalculateFocus(CurrentTrackedTouches);
				SetState(GestureRecognizerState.Ended);
			}
		}

		#endregion
	}
}
