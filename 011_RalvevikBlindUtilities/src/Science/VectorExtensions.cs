using UnityEngine;

namespace Ralvevik.BlindUtilities.Science
{
    public static class VectorExtensions
    {
        /// <summary>
        /// Coordinates of the vector along the plane axes right and up (expected orthonormal).
        /// </summary>
        public static Vector2 ToPlaneVector2(this Vector3 vector, Vector3 right, Vector3 up) =>
            new Vector2(Vector3.Dot(vector, right), Vector3.Dot(vector, up));

        /// <summary>
        /// Inverse of ToPlaneVector2: the point of the plane with these coordinates.
        /// </summary>
        public static Vector3 ToPlaneVector3(this Vector2 vector, Vector3 right, Vector3 up) =>
            vector.x * right + vector.y * up;

        /// <summary>
        /// A unit vector perpendicular to the given one: crossed with the world axis along its
        /// smallest component.
        /// </summary>
        public static Vector3 PickOrthogonal(this Vector3 vector)
        {
            float x = Mathf.Abs(vector.x), y = Mathf.Abs(vector.y), z = Mathf.Abs(vector.z);
            var axis = x <= y && x <= z ? Vector3.right : y <= z ? Vector3.up : Vector3.forward;
            return Vector3.Cross(vector, axis).normalized;
        }
    }
}
