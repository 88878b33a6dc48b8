/*
 * Extension methods that convert between Unity Cartesian vectors and spherical or polar
 * coordinates in radians. The layout is y-up: the polar angle is measured from +y, and the azimuth
 * turns in the xz-plane from +x toward +z.
 */
using JetBrains.Annotations;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Ralvevik.BlindUtilities.Science.Coordinates
{
    public static class CoordinatesConversions
    {
        
        [PublicAPI, Pure]
        public static Vector3 ToCartesian(this Spherical spherical)
        {
            // Projects the radius onto the xz-plane; for example, radius 2, polar π/2 and azimuth
            // 0 give (2, 0, 0).
            var r = spherical.Radius * Mathf.Sin(spherical.Polar);
            Vector3 cartesian = Vector3.zero;
            cartesian.x = r * Mathf.Cos(spherical.Azimuth);
            cartesian.y = spherical.Radius * Mathf.Cos(spherical.Polar);
            cartesian.z = r * Mathf.Sin(spherical.Azimuth);
            return cartesian;
        }
        
        [PublicAPI, Pure, MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector2 ToCartesian(this Polar polar) => new(polar.Radius * Mathf.Cos(polar.Angle), polar.Radius * Mathf.Sin(polar.Angle));

        [PublicAPI, Pure]
        public static Spherical ToSpherical(this Vector3 cartesian)
        {
            Spherical spherical = Spherical.Zero;
            spherical.Radius = cartesian.magnitude;
            spherical.Azimuth = Mathf.Atan2(cartesian.z, cartesian.x);
            // Acos of y over the length recovers the angle from +y, in the range 0..π.
            spherical.Polar = Mathf.Acos(cartesian.y/spherical.Radius);
            return spherical;
        }
       
        [PublicAPI, Pure, MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Polar ToPolar(this Vector2 cartesian) => new(cartesian.magnitude, Mathf.Atan2(cartesian.y, cartesian.x));

    }
}
