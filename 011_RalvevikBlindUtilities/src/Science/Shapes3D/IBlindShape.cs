using UnityEngine;

namespace Ralvevik.BlindUtilities.Science.Shapes3D {
    // Interface for a 3D shape.
    public interface IBlindShape {
        /// <summary>
        /// A sphere enclosing the shape, for cheap rejection tests before calling Inside.
        /// </summary>
        Sphere BoundingSphere { get; }

        // Returns True if the passed point is inside this shape, False otherwise.
        bool Inside(Vector3 point);
    }
}
