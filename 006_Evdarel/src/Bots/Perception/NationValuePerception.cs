/*
 * Holds one country's perceived value for a beholder. It carries the raw inputs set by the
 * factory, such as adjacency counts, rockets and hit points, and the three resulting scores whose
 * sum is Overall.
 */
using System;

namespace Evdarel.Bots.Perception
{
	public class NationValuePerception : INationValuePerception
	{
		public NationValuePerception(int countryGraphId, int owner)
		{
			CountryGraphId = countryGraphId;
			Owner = owner;
		}

		public int CountryGraphId { get; }

		public int Owner { get; }

		public float Overall => Defense + Offense + Production;

		public float Defense { get; set; }

		public float Offense { get; set; }

		public float Production { get; set; }

		public bool WasDestroyed { get; set; }

		public bool IsCapital { get; set; }

		public float HitPoints { get; set; }

		public int TilesAdjacency { get; set; }

		public int CountriesAdjacency { get; set; }

		public int SelfAdjacency { get; set; }

		public int EnemiesAdjacency { get; set; }

		public int AttacksEnRoute { get; set; }

		public float ChileFactor { get; set; }

		public int AttackersCount { get; set; }

		public int RocketsVariety { get; set; }

		public int DefendersCount { get; set; }

		public int SiloCapacity { get; set; }

		public float ActivityProgress { get; set; }

		/// <summary>
		/// Orders by Overall, so sorting a list of perceptions puts the lowest value first.
		/// </summary>
		public int CompareTo(IValuePerception other)
		{
			return this.Overall.CompareTo(other.Overall);
		}

	}
}
