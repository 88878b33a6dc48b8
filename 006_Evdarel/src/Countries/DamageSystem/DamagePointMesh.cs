/*
 * Holds a serialized list of damage points on a sphere plus a per-country count cache that every
 * add and remove keeps in step. Queries scan the list linearly: GetInRangeNonAlloc fills a
 * caller-owned list with points within an angular radius, and GetNearestPointTo returns the
 * closest point. The count cache isn't serialized, so RecalculatePointCount rebuilds it from the
 * list, e.g. after the list is loaded.
 */
using System.Collections;
using System.Collections.Generic;
using Ralvevik.BlindUtilities.Science;
using Ralvevik.BlindUtilities.Science.Coordinates;
using UnityEngine;

namespace Evdarel.Countries.DamageSystem
{
    [System.Serializable]
    public sealed class DamagePointMesh : IDamagePointMesh, IEnumerable<DamagePoint>
    {
        [SerializeField] private List<DamagePoint> _damagePoints;

        private readonly Dictionary<int, int> _countryPointCount;

        public DamagePointMesh()
        {
            _damagePoints = new List<DamagePoint>();
            _countryPointCount = new Dictionary<int, int>();
        }

        public void RecalculatePointCount()
        {
            _countryPointCount.Clear();
            for (int i = 0; i < _damagePoints.Count; i++)
            {
                UpdateCount(_damagePoints[i].CountryId, 1);
            }
        }

        public void GetInRangeNonAlloc(Vector3 position, float angleRadius, List<DamagePointDistance> damagePoints)
        {
            // The caller's list is cleared and reused to avoid allocation; the range test is
            // strict, so a point exactly at angleRadius is excluded.
            damagePoints.Clear();
            Spherical center = position.ToSpherical();
            for (int i = 0; i < _damagePoints.Count; i++)
            {
                float distance = center.LawOfCosinesAngle(_damagePoints[i].Position);
                if (distance < angleRadius)
                {
                    damagePoints.Add(new DamagePointDistance(_damagePoints[i], distance));
                }
            }
        }

        public int GetCountryPointCount(int countryID)
        {
            // Throws KeyNotFoundException for a country that never had a point; a country whose
            // points were all removed stays in the map with 0.
            return _countryPointCount[countryID];
        }

        public DamagePoint GetNearestPointTo(Spherical spherical)
        {
            // Seeding from index 0 means an empty mesh throws; ties keep the earlier point because
            // the comparison is strict.
            float angle = _damagePoints[0].Position.LawOfCosinesAngle(spherical);
            DamagePoint result = _damagePoints[0];
            for (int i = 1; i < _damagePoints.Count; i++)
            {
                float tempAngle = _damagePoints[i].Position.LawOfCosinesAngle(spherical);
                if (tempAngle < angle)
                {
                    angle = tempAngle;
                    result = _damagePoints[i];
                }
            }
            return result;
        }

        public void Add(Spherical point, int countryID)
        {
            _damagePoints.Add(new DamagePoint(point, countryID));
            UpdateCount(countryID, 1);
        }

        public void Remove(Spherical point)
        {
            // Walking backwards keeps indices valid after RemoveAt, and every point with an equal
            // position is removed, not just the first.
            for (int i = _damagePoints.Count - 1; i >= 0; i--)
            {
                var damagePoint = _damagePoints[i];
                if (damagePoint.Position == point)
                {
                    UpdateCount(damagePoint.CountryId, -1);
                    _damagePoints.RemoveAt(i);
                }
            }
        }

        public void RemoveAt(int index)
        {
            UpdateCount(_damagePoints[index].CountryId, -1);
            _damagePoints.RemoveAt(index);
        }

        public void Clear()
        {
            _damagePoints.Clear();
            _countryPointCount.Clear();
        }

        public List<DamagePoint>.Enumerator GetEnumerator()
        {
            return _damagePoints.GetEnumerator();
        }

        IEnumerator<DamagePoint> IEnumerable<DamagePoint>.GetEnumerator()
        {
            return _damagePoints.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private void UpdateCount(int countryID, int delta)
        {
            // For an unseen id TryGetValue leaves count at 0, so the first Add stores 1.
            _countryPointCount.TryGetValue(countryID, out int count);
            _countryPointCount[countryID] = count + delta;
        }
    }
}
