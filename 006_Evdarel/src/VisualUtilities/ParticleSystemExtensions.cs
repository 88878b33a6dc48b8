/*
 * Returns true if any non-null system in the array is alive (IsAlive includes children by
 * default). Null entries are skipped, and an empty array gives false.
 */
using UnityEngine;

namespace Evdarel.VisualUtilities
{
    public static class ParticleSystemExtensions
    {
        public static bool AreParticlesAlive(this ParticleSystem[] particles)
        {
            for (int i = 0; i < particles.Length; i++)
            {
                if (particles[i] != null && particles[i].IsAlive())
                {
                    return true;
                }
            }

            return false;
        }
    }
}
