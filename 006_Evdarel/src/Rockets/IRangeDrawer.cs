/*
 * Draws one or several ranges in radians around an origin, and clears them.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Evdarel.Rockets
{
    public interface IRangeDrawer
    {
        void DrawRange(Vector3 origin, float radiansRange);
        void DrawRanges(Vector3 origin, IReadOnlyList<float> radianRanges);
        void ClearRanges();
    }
}
