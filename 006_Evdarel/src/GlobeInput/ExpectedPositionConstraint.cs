/*
 * Flags for where a pick may land; values combine with bitwise OR.
 */
using System;

namespace Evdarel.GlobeInput
{
    [Flags]
    public enum ExpectedPositionConstraint
    {
        Nowhere = 0,
        Country = 1 << 0, // 1 ^= 0000 0001
        Globe = 1 << 1, // 2 ^= 0000 0010
        /// <summary>
        /// ~0 sets every bit, so this includes Country, Globe and any flag added later.
        /// </summary>
        AnyPhysicalObject = ~0 // any object
    }
}
