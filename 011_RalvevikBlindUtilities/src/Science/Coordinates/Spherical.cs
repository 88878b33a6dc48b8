/*
 * A serializable point in spherical coordinates with public, mutable fields and exact
 * field-by-field equality, with Equals, ==, != and the hash code all agreeing.
 */
using System;

namespace Ralvevik.BlindUtilities.Science.Coordinates
{
    /// <summary>
    /// Radius, Polar angle from +Y and Azimuth from +X toward +Z, angles in radians (see
    /// CoordinatesConversions).
    /// </summary>
    [Serializable]
    public struct Spherical : IEquatable<Spherical>
    {
        /// <summary>
        /// Zero is default: a radius of 0 and both angles 0.
        /// </summary>
        public static Spherical Zero => default;

        public float Radius;
        public float Polar;
        public float Azimuth;

        public Spherical(float radius, float polar, float azimuth)
        {
            Radius = radius;
            Polar = polar;
            Azimuth = azimuth;
        }

        /// <summary>
        /// Components compare exactly, with no tolerance; float.Equals counts NaN as equal to NaN,
        /// unlike float ==, so a value with a NaN component still equals itself.
        /// </summary>
        public bool Equals(Spherical other) =>
            Radius.Equals(other.Radius) && Polar.Equals(other.Polar) && Azimuth.Equals(other.Azimuth);

        public override bool Equals(object obj) => obj is Spherical other && Equals(other);
        public override int GetHashCode() => HashCode.Combine(Radius, Polar, Azimuth);
        public static bool operator ==(Spherical a, Spherical b) => a.Equals(b);
        public static bool operator !=(Spherical a, Spherical b) => !a.Equals(b);
        public override string ToString() => $"(r {Radius}, polar {Polar}, azimuth {Azimuth})";
    }
}
