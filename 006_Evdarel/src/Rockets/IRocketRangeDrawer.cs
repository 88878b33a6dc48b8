/*
 * Draws ranges of the given weapons from an origin for a superpower, or hides them.
 */
using UnityEngine;
using Evdarel.Superpowers;

namespace Evdarel.Rockets
{
    public interface IRocketRangeDrawer
    {
        void DrawRanges(Vector3 origin, WeaponType[] rocketsAvailable, ISuperpower power);
        void HideRanges();
    }
}
