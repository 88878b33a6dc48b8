using UnityEngine;

namespace Ralvevik.BlindUtilities.Science.Shapes3D
{
    /// <summary>
    /// A flat disc in space: centre, unit normal of its plane, and radius.
    /// </summary>
    public readonly struct Disc
    {
        public readonly Vector3 Position;
        public readonly Vector3 Normal;
        public readonly float Radius;

        public Disc(Vector3 position, Vector3 normal, float radius)
        {
            Position = position;
            Normal = normal;
            Radius = radius;
        }
    }
}
