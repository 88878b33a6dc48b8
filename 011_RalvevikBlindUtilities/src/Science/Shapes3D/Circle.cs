using UnityEngine;

namespace Ralvevik.BlindUtilities.Science.Shapes3D
{
    /// <summary>
    /// A circle in the plane (used by Intersections2D, though it lives beside the 3D shapes).
    /// </summary>
    public readonly struct Circle
    {
        public readonly Vector2 Position;
        public readonly float Radius;

        public float RadiusSqr => Radius * Radius;

        public Circle(Vector2 position, float radius)
        {
            Position = position;
            Radius = radius;
        }
    }
}
