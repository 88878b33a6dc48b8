/*
 * Draws one superweapon range in radians around an origin, or clears it.
 */
using UnityEngine;

namespace Evdarel.Superweapons
{
    public interface ISuperweaponRangeDrawer
    {
        void DrawRange(Vector3 origin, float radiansRange);
        void ClearRange();
    }
}
