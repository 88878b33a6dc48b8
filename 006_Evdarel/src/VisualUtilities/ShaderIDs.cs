/*
 * Caches Shader.PropertyToID for these property names, so callers pass ints rather than hashing
 * the strings on each call.
 */
using UnityEngine;

namespace Evdarel.VisualUtilities
{
    public static class ShaderIDs
    {
        public static readonly int Alpha = Shader.PropertyToID("_Alpha");
        public static readonly int FSRocketCount = Shader.PropertyToID("_FSRocketCount");
        public static readonly int HitPointsNormalized = Shader.PropertyToID("_HitPointsNormalized");
    }
}
