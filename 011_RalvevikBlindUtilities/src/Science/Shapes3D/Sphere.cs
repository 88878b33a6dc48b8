/*
 * A sphere given by centre and radius; RadiusSqr gives the squared radius, for tests against
 * squared distances that skip a square root.
 */
using UnityEngine;

namespace Ralvevik.BlindUtilities.Science.Shapes3D
{
    public readonly struct Sphere
    {
        public readonly Vector3 Position;
        public readonly float Radius;

        public float RadiusSqr => Radius * Radius;

        public Sphere(Vector3 position, float radius)
        {
            Position = position;
            Radius = radius;
        }
    }
}
