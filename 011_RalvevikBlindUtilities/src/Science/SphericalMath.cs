using Ralvevik.BlindUtilities.Science.Coordinates;
using UnityEngine;

namespace Ralvevik.BlindUtilities.Science
{
    public static class SphericalMath
    {
        /// <summary>
        /// Central angle in radians between the directions of two points (radii are ignored), by
        /// the spherical law of cosines with Polar measured from the pole.
        /// </summary>
        public static float LawOfCosinesAngle(this Spherical a, Spherical b)
        {
            var cos = Mathf.Cos(a.Polar) * Mathf.Cos(b.Polar)
                      + Mathf.Sin(a.Polar) * Mathf.Sin(b.Polar) * Mathf.Cos(a.Azimuth - b.Azimuth);
            // Rounding can push the cosine of near-equal directions just past 1.
            return Mathf.Acos(Mathf.Clamp(cos, -1f, 1f));
        }
    }
}
