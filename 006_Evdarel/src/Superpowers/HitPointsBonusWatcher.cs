/*
 * Keeps each nation's maximum hit points in step with the superpower's "HitpointsMultiplier"
 * effect. The constructor records the starting value and subscribes to effect changes. On each
 * change the delta from the last seen value scales every nation's current hit points into its
 * maximum.
 */
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.Countries;
using UnityEngine;

namespace Evdarel.Superpowers
{
	public sealed class HitPointsBonusWatcher
	{
		private const string KEY = "HitpointsMultiplier";
		
		private readonly ISuperpower _affectedPower;
		private float                _previousValue;

		public HitPointsBonusWatcher(ISuperpower affectedPower)
		{
			_affectedPower = affectedPower.AssertNotNull();
			_previousValue = affectedPower.Effects.Get<float>(KEY);
			affectedPower.Effects.ValueModified += OnBlackboardModified;
		}

		private void OnBlackboardModified(Research.Effects.EffectsBlackboard blackboard)
		{
			var newValue = blackboard.Get<float>(KEY);
			// Example: a move from 0.1 to 0.3 gives a delta of 0.2, so a country at 50 hit points
			// gains 10 maximum hit points.
			var delta = newValue - _previousValue;
			if (Mathf.Abs(delta) < Mathf.Epsilon)
			{
				return;
			}

			foreach (var nation in _affectedPower.Nations)
			{
				nation.Country.MaxHitPoints += nation.Country.HitPoints * delta;
				if (nation.Country.HitPoints <= 0f)
				{
					nation.Country.State = CountryState.Destroyed;
				}
			}

			// This is updated only after a real change, so deltas smaller than Epsilon build up
			// against the old value.
			_previousValue = newValue;
		}
	}
}
