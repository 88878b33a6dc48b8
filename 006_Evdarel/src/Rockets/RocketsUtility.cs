using UnityEngine;

namespace Evdarel.Rockets
{
    /// <summary>
    /// Globe geometry for weapons; the globe is centred at the origin.
    /// </summary>
    public static class RocketsUtility
    {
        /// <summary>
        /// Distance as a fraction of half the globe's circumference, the unit of the weapon ranges:
        /// points 90 degrees apart are 0.5 away.
        /// </summary>
        public static float GetGlobeDistance(Vector3 from, Vector3 to) => Vector3.Angle(from, to) / 180f;

        /// <summary>
        /// Moves a point on the globe by a random angle of up to spreadDegrees in a random direction,
        /// keeping its distance from the centre.
        /// </summary>
        public static Vector3 AddSpread(Vector3 position, float spreadDegrees = 1f)
        {
            var axis = Vector3.Cross(position, Random.onUnitSphere);
            if (axis.sqrMagnitude < Mathf.Epsilon)
            {
                return position;
            }

            return Quaternion.AngleAxis(Random.Range(0f, spreadDegrees), axis) * position;
        }
    }
}
