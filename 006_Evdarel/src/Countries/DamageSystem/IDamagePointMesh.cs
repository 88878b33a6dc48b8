/*
 * Enumerable set of damage points tagged with country ids. Points are added by spherical
 * coordinate, found as the nearest point or by range into a caller's list, removed by point or by
 * index, and counted per country.
 */
using System.Collections.Generic;
using Ralvevik.BlindUtilities.Science.Coordinates;
using UnityEngine;

namespace Evdarel.Countries.DamageSystem
{
    public interface IDamagePointMesh : IEnumerable<DamagePoint>
    {
        void GetInRangeNonAlloc(Vector3 position, float angleRadius, List<DamagePointDistance> damagePoints);
        int GetCountryPointCount(int countryID);
        DamagePoint GetNearestPointTo(Spherical point);
        void Add(Spherical point, int countryID);
        void Remove(Spherical point);
        void RemoveAt(int index);
        void Clear();
    }
}
