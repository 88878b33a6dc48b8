/*
 * Immutable record of where one hit landed: its world position, two Euler angles kept as a Vector2
 * for the X and Y axes, and a single uniform scale.
 */
using Ralvevik.MVRP.Serialization;
using UnityEngine;

namespace Evdarel.Rockets.Offenders
{
    public readonly struct DirtyBombHitEntry 
    {
        public readonly Vector3 Position;
        public readonly Vector2 XyEulerAngles;
        public readonly float Scale;

        public DirtyBombHitEntry(Vector3 position, Vector2 xyEulerAngles, float scale) 
        {
            Position = position;
            XyEulerAngles = xyEulerAngles;
            Scale = scale;
        }
    }
}
