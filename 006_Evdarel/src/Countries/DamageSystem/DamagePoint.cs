/*
 * Plain data for the damage system: DamagePoint ties a spherical position to a country id and is
 * Unity-serializable, while DamagePointDistance pairs a point with its angular distance from a
 * query centre.
 */
using Ralvevik.BlindUtilities.Science.Coordinates;
using UnityEngine;

namespace Evdarel.Countries.DamageSystem
{
    [System.Serializable]
    public struct DamagePoint
    {
        public Spherical Position;
        public int CountryId;

        public DamagePoint(Spherical position, int countryId)
        {
            Position = position;
            CountryId = countryId;
        }
    }

    public readonly struct DamagePointDistance
    {
        public readonly DamagePoint Point;
        public readonly float AngleDistance;

        public DamagePointDistance(DamagePoint point, float angleDistance)
        {
            Point = point;
            AngleDistance = angleDistance;
        }
    }
}
