/*
 * Reacts to a dirty bomb hit at a given transform.
 */
using UnityEngine;

namespace Evdarel.Superweapons
{
    public interface IDirtyBombImpactHandler
    {
        void OnDirtyBombHit(Transform transform);
    }
}
