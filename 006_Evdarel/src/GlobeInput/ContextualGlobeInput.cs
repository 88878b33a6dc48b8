/*
 * Base for globe inputs that wait on one expectation at a time. ExpectInput stores the constraint
 * and the pass and fail callbacks, then resumes gesture handling, and a later gesture either
 * passes a raycast hit or fails. Fail suspends input and clears the expectation before invoking
 * the stored failure callback, while Pass leaves the expectation in place. Raycasts choose their
 * layer mask from the current constraint, so InputData must be set first.
 */
using System;
using Ralvevik.BlindUtilities.DebugUtilities;
using DigitalRubyShared;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Evdarel.GlobeInput
{
	[UsedImplicitly]
	public abstract class ContextualGlobeInput<TDataInput, TRecognizer> : FingersGlobeInput<TRecognizer>,
		IInput<TDataInput, InputSignal>, IControllableInput<InputSignal>
		where TDataInput : IGlobeInputData
		where TRecognizer : GestureRecognizer
	{
		#region Members

		private readonly IContextualInputSettings _contextualInputSettings;
		private readonly Camera _raycastCamera;

		private Action<InputSignal> _onPassed;
		private Action _onFailed;
		/// <summary>
		/// Captured when a gesture begins, so a tap that started over UI is ignored on release.
		/// </summary>
		private bool _currentTapOverGui;
		private IDisposable _subscription;

		protected TDataInput InputData;

		#endregion

                
                
		#region BaseCalls

		protected ContextualGlobeInput(Camera raycastCamera, IContextualInputSettings contextualInputSettings,
			FingersScript fingersScript, TRecognizer gestureRecognizer) : base(fingersScript, gestureRecognizer)
		{
			_contextualInputSettings = contextualInputSettings.AssertNotNull();
			_raycastCamera = raycastCamera.AssertNotNull();
		}

		#endregion

                
                
		#region Flow

		public virtual void ExpectInput(TDataInput constraint, Action<InputSignal> onPassed, Action onFailed)
		{
			// A new expectation while one is still pending fails the old one first, so its failure
			// callback runs before the new callbacks are stored.
			if (_onFailed != null || _onPassed != null)
			{
				Utilities.Logging.BlindLog.Warning("Input expectation override!");
				Fail();
			}

			_subscription?.Dispose();
			InputData = constraint;
			_onPassed = onPassed;
			_onFailed = onFailed;
			Resume();
		}

		public void Pass(InputSignal signal)
		{
			_onPassed?.Invoke(signal);
		}

		public void Fail()
		{
			// Copied before DropExpectation nulls the field, so the callback still runs and
			// anything it sets up through ExpectInput is not cleared afterwards.
			Action onFailed = _onFailed;
			DropExpectation();
			onFailed?.Invoke();
		}

		public void DropExpectation()
		{
			Suspend();
			_onFailed = null;
			_onPassed = null;
			_subscription?.Dispose();
		}

		protected void HandleTapGesture(GestureRecognizer gesture)
		{
			CustomInputModule inputModule = (CustomInputModule) EventSystem.current.currentInputModule;

			if (inputModule == null)
			{
				return;
			}

			if (gesture.State == GestureRecognizerState.Began ||
				gesture.State == GestureRecognizerState.Possible)
			{
				_currentTapOverGui = inputModule.IsHoveringUi;
			}

			// Only an Ended gesture that did not begin over UI produces a pass or a fail.
			if (gesture.State != GestureRecognizerState.Ended || _currentTapOverGui)
			{
				return;
			}

			Vector2 screenPos = new Vector2(gesture.FocusX, gesture.FocusY);

			if (RaycastFromScreenPos(screenPos, out RaycastHit hit))
			{
				Pass(new InputSignal(hit.collider.gameObject, hit.point));
			}
			else
			{
				Fail();
			}
		}

		protected bool RaycastFromScreenPos(Vector2 tapPosition, out RaycastHit hit)
		{
			Ray ray = _raycastCamera.ScreenPointToRay(tapPosition);
			LayerMask mask = _contextualInputSettings.GetMaskForConstraint(InputData.PositionConstraint);

			if (Physics.Raycast(ray, out hit, float.MaxValue, mask))
			{
				return true;
			}

			// Falls back to a sphere cast of the configured radius when the thin ray misses, so
			// near misses still count as hits.
			if (Physics.SphereCast(ray, _contextualInputSettings.SphereCastRadius, out hit, float.MaxValue, mask))
			{
				return true;
			}

			return false;
		}

		#endregion
	}
}
