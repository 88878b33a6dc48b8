/*
 * Immutable triple of defense, offense and production scores, with component-wise arithmetic and
 * ordering by their sum.
 */
using System;
using UnityEngine;

namespace Evdarel.Bots.Perception
{
    public readonly struct GeneralValuePerception : IValuePerception, IComparable<IValuePerception>
    {
        /// <summary>
        /// For example, defense 1, offense 2 and production 3 give 6.
        /// </summary>
        public float Overall => Defense + Offense + Production;

        public float Defense { get; }
        public float Offense { get; }
        public float Production { get; }

        public GeneralValuePerception(float defense, float offense, float production)
        {
            Defense = defense;
            Offense = offense;
            Production = production;
        }

        public GeneralValuePerception(IValuePerception other) : this(other.Defense, other.Offense, other.Production)
        {

        }

        public static GeneralValuePerception operator *(GeneralValuePerception l, float r)
        {
            return new GeneralValuePerception(l.Defense * r, l.Offense * r, l.Production * r);
        }

        public static GeneralValuePerception operator +(GeneralValuePerception l, GeneralValuePerception r)
        {
            return new GeneralValuePerception(l.Defense + r.Defense, l.Offense + r.Offense, l.Production + r.Production);
        }

        public static GeneralValuePerception operator /(GeneralValuePerception l, float r)
        {
            // Multiplies by the reciprocal, so dividing by 0 gives infinite or NaN components
            // rather than throwing.
            return l * (1f / r);
        }

        public static GeneralValuePerception operator -(GeneralValuePerception l, GeneralValuePerception r)
        {
            // Subtraction adds the right side scaled by -1.
            return l + r * -1f;
        }

        public GeneralValuePerception Abs()
        {
            return new GeneralValuePerception(Mathf.Abs(Defense), Mathf.Abs(Offense), Mathf.Abs(Production));
        }

        public int CompareTo(IValuePerception other)
        {
            // Only the sum is compared, so (3, 0, 0) and (1, 1, 1) order as equal.
            return Overall.CompareTo(other.Overall);
        }
    }
}
