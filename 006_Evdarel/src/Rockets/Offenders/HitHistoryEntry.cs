/*
 * Immutable record of one hit: its world point, its impact radius, and whether an impact sphere is
 * shown for it, which defaults to true.
 */
using UnityEngine;

namespace Evdarel.Rockets.Offenders
{
    public readonly struct HitHistoryEntry
    {
        public readonly Vector3 Point;
        public readonly float Radius;
        public readonly bool SpawnImpactSphere;

        public HitHistoryEntry(Vector3 point, float radius, bool spawnImpactSphere = true)
        {
            Point = point;
            Radius = radius;
            SpawnImpactSphere = spawnImpactSphere;
        }
    }
}
