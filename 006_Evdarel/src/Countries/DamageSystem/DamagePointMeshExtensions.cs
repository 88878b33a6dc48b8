/*
 * Vector3 convenience overloads for damage point meshes, plus a query that collects the countries
 * that have damage points within an angular radius.
 */
using System.Collections.Generic;
using Ralvevik.BlindUtilities.Science.Coordinates;
using UnityEngine;
using Zenject;

namespace Evdarel.Countries.DamageSystem
{
	public static class DamagePointMeshExtensions
	{
		public static void Remove(this IDamagePointMesh pointMesh, Vector3 point)
		{
			pointMesh.Remove(point.ToSpherical());
		}

		public static void Add(this IDamagePointMesh pointMesh, Vector3 point, int countryID)
		{
			pointMesh.Add(point.ToSpherical(), countryID);
		}

		public static void GetCountriesAffected(this IDamagePointMesh pointMesh, Vector3 point, float angleRadius,
			HashSet<int> countries)
		{
			// The pooled list avoids an allocation per query. It is returned to the pool after the
			// country ids are copied out.
			var damagePoints = ListPool<DamagePointDistance>.Instance.Spawn();
			pointMesh.GetInRangeNonAlloc(point, angleRadius, damagePoints);

			// The output set is cleared first, so it holds only this query's countries, and
			// duplicate ids collapse into one entry.
			countries.Clear();
			for (int i = 0; i < damagePoints.Count; i++)
				countries.Add(damagePoints[i].Point.CountryId);

			ListPool<DamagePointDistance>.Instance.Despawn(damagePoints);
		}
	}
}
