/*
 * Places the Trident on its path each frame. Once movement progress passes a threshold, it turns
 * the body from its travel heading toward the direction from the world origin to its position, and
 * swings the exhaust toward its backward motion.
 */
using System.Runtime.CompilerServices;
using Ralvevik.BlindUtilities.Science;
using Evdarel.Data.ScriptableData;
using Evdarel.Rockets.Movement;
using UnityEngine;
// ReSharper disable CheckNamespace

namespace Evdarel.Superweapons.Trident
{
	public sealed class TridentMovement : MonoBehaviour, IWeaponMovement
	{
		[SerializeField, Range(0, 1)]
		float           _rotationThresholdProgress;
		[SerializeField]
		CurveScriptable _rotationEasing;
		[SerializeField]
		Transform       _rotationExhaust;
		[SerializeField]
		Transform       _rotationExhaustDirection;
		[SerializeField]
		float _rotationRatioConstraint;

		float _progressFactor;

		public void MoveTo(Transform moveTransform, MovementData data, float deltaTime)
		{
			// At or below the threshold the body just follows the path heading, and the exhaust
			// returns to its local rest rotation.
			if (data.MovementProgress > _rotationThresholdProgress)
			{
				// Taken before the move, so it points from the new position back to the previous
				// one.
				Vector3 positionDelta = moveTransform.position - data.TargetPosition;
				Vector3 point = data.TargetPosition;
				Quaternion rotation = RotateTrident(data);

				moveTransform.SetPositionAndRotation(point, rotation);
				{
					_rotationExhaust.rotation = RotateExhaust(positionDelta, _rotationExhaustDirection.forward);
				}
				return;
			}
		
			moveTransform.SetPositionAndRotation(data.TargetPosition, data.LookRotation);
			{
				_rotationExhaust.localRotation = Quaternion.identity;
			}
		}

		Quaternion RotateExhaust(Vector3 positionDelta, Vector3 forwardDirection)
		{
			var positionDeltaRotation = Quaternion.LookRotation(positionDelta);
			// A ratio of 0 keeps the reference direction; a ratio of 1 matches the backward
			// motion.
			return Quaternion.Slerp(Quaternion.LookRotation(forwardDirection), positionDeltaRotation, _rotationRatioConstraint);
		}

		Quaternion RotateTrident(MovementData data)
		{
			// Progress past the threshold is rescaled to 0..1: threshold 0.8 gives factor 5, so
			// progress 0.9 maps to 0.5 before easing.
			float t = Mathf.Clamp01(data.MovementProgress - _rotationThresholdProgress) * _progressFactor;
			t = _rotationEasing.Curve.Evaluate(t);

			Vector3 towardsCenter = data.TargetPosition.normalized;
			var towardsCenterRotation = Quaternion.LookRotation(towardsCenter, towardsCenter.PickOrthogonal());
			return Quaternion.Slerp(data.LookRotation, towardsCenterRotation, t);
		}

		void Awake()
		{
			// A threshold of 1 would divide by zero, so the factor falls back to 1. Awake must run
			// before MoveTo for the factor to be set.
			_progressFactor = !Mathf.Approximately(_rotationThresholdProgress, 1f)
				? 1f / (1f - _rotationThresholdProgress)
				: 1f;
		}
	}
}
