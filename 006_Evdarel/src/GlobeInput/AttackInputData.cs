/*
 * Immutable parameters for one attack input expectation: the raycast position constraint, the hold
 * time and distance threshold copied into the recognizer, the start and interrupt callbacks, and
 * the predicate that decides which hit objects may start an attack.
 */
using System;
using UnityEngine;

namespace Evdarel.GlobeInput
{
	public class AttackInputData : IGlobeInputData
	{
		public ExpectedPositionConstraint PositionConstraint { get; }
		public float AttackMinimumSeconds { get; }
		public float AttackDistanceThreshold { get; }
		public Action<InputSignal> StartAction { get; }
		public Action InterruptAction { get; }
		public Predicate<GameObject> ValidationPredicate { get; }


		public AttackInputData(ExpectedPositionConstraint positionConstraint, float attackMinimumSeconds,
			float attackDistanceThreshold, Action<InputSignal> startAction, Action interruptAction,
			Predicate<GameObject> validationPredicate)
		{
			ValidationPredicate = validationPredicate;
			PositionConstraint = positionConstraint;
			AttackMinimumSeconds = attackMinimumSeconds;
			AttackDistanceThreshold = attackDistanceThreshold;
			StartAction = startAction;
			InterruptAction = interruptAction;
		}
	}
}
