/*
 * Deals area damage to countries in proportion to how many damage-mesh points each country has
 * inside the area. The forecast counts points per country id, and distribution then multiplies
 * each count by the damage. The forecast can also be taken alone, to preview a hit before it is
 * applied.
 */
using System.Collections.Generic;
using Ralvevik.BlindUtilities.DebugUtilities;
using JetBrains.Annotations;
using UnityEngine;

namespace Evdarel.Countries.DamageSystem
{
	[UsedImplicitly]
	public sealed class PointMeshCountDamageDealer : IDamageDealer
	{
		private readonly IDamagePointMesh _pointMesh;

		private readonly List<DamagePointDistance> _damagePoints;
		private readonly ICountryController _countryController;

		public PointMeshCountDamageDealer(
			[NotNull] IDamagePointMesh pointMesh,
			[NotNull] ICountryController countryController)
		{
			_pointMesh = BlindAssertions.AssertNotNull(pointMesh);
			_countryController = BlindAssertions.AssertNotNull(countryController);
			_damagePoints = new List<DamagePointDistance>();
		}

		public void DealDamageInArea(Vector3 center, float size, float damage)
		{
			var distribution = ForecastDamageDistribution(center, size);
			DistributeDamage(damage, distribution);
		}

		public void DistributeDamage(float damage, IReadOnlyDictionary<int, int> distribution)
		{
			foreach (var pair in distribution)
				_countryController.DealDamage(pair.Key, pair.Value * damage);
		}

		public Dictionary<int, int> ForecastDamageDistribution(Vector3 center, float size)
		{
			_pointMesh.GetInRangeNonAlloc(center, size, _damagePoints);
			var distribution = new Dictionary<int, int>();
			for (int i = 0; i < _damagePoints.Count; i++)
			{
				var countryId = _damagePoints[i].Point.CountryId;
				// A missing key leaves the count at 0, so points for countries 2, 2 and 5 give {2:
				// 2, 5: 1}.
				distribution.TryGetValue(countryId, out var count);
				distribution[countryId] = ++count;
			}

			return distribution;
		}
	}
}
