/*
 * Immutable summary of a superpower's strength whose operators let per-nation scores be summed,
 * subtracted and scaled. Each operator keeps the left operand's SuperpowerId and applies to the
 * nation counts as well as the scores.
 */
using System;

namespace Evdarel.Bots.Perception
{
	public readonly struct SuperpowerStrengthPerception : IValuePerception
	{
		public int SuperpowerId { get; }

		public float Production { get; }

		public float Offense { get; }

		public float Defense { get; }

		public float Overall => Production + Offense + Defense;

		public float NationsCount { get; }

		public float IdleNationsCount { get; }

		/// <summary>
		/// Gives the share of nations that are not idle. Example: 4 nations with 1 idle give 0.75,
		/// and with 0 nations the division is 0/0, which yields NaN.
		/// </summary>
		public float Vulnerability => 1 - IdleNationsCount / NationsCount;

		public SuperpowerStrengthPerception(int superpowerId, float production, float offense, float defense, float nationsCount, float idleNationsCount)
		{
			SuperpowerId = superpowerId;
			Production = production;
			Offense = offense;
			Defense = defense;
			NationsCount = nationsCount;
			IdleNationsCount = idleNationsCount;
		}

		public static SuperpowerStrengthPerception operator +(SuperpowerStrengthPerception l, SuperpowerStrengthPerception r) => new SuperpowerStrengthPerception
		(
			l.SuperpowerId,
			l.Production + r.Production,
			l.Offense + r.Offense,
			l.Defense + r.Defense,
			l.NationsCount + r.NationsCount,
			l.IdleNationsCount + r.IdleNationsCount
		);

		public static SuperpowerStrengthPerception operator *(SuperpowerStrengthPerception l, float r) => new SuperpowerStrengthPerception
		(
			l.SuperpowerId,
			l.Production * r,
			l.Offense * r,
			l.Defense * r,
			l.NationsCount * r,
			l.IdleNationsCount * r
		);

		/// <summary>
		/// Subtraction adds the right side negated, and division multiplies by the reciprocal, so
		/// dividing by 0 gives infinite or NaN fields.
		/// </summary>
		public static SuperpowerStrengthPerception operator -(SuperpowerStrengthPerception l, SuperpowerStrengthPerception r) => l + (r * -1f);

		public static SuperpowerStrengthPerception operator /(SuperpowerStrengthPerception l, float r) => l * (1f / r);

		/// <summary>
		/// Marks "no value" with id -1 and NaN scores, so Overall is NaN and anything added to it
		/// stays NaN. CompareTo ranks such a value below every number.
		/// </summary>
		public static SuperpowerStrengthPerception Empty => new SuperpowerStrengthPerception(-1, float.NaN, float.NaN, float.NaN, 0, 0);

		public int CompareTo(IValuePerception other)
		{
			return this.Overall.CompareTo(other.Overall);
		}
	}
}
