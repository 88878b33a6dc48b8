/*
 * Shader property IDs shared by the globe painters. They are resolved once with
 * Shader.PropertyToID, so material setters pass integers instead of strings, and each name must
 * match the painter shaders' property names.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Evdarel.VisualEffects.GlobeEffects
{
    [UsedImplicitly]
    public static class GlobePainterProperties
    {
        public static readonly int BrushTexture = Shader.PropertyToID("_BrushTex");
        public static readonly int Position = Shader.PropertyToID("_Position");
        public static readonly int Size = Shader.PropertyToID("_Size");
        public static readonly int Strength = Shader.PropertyToID("_Strength");
        public static readonly int BrushTint = Shader.PropertyToID("_BrushTint");
    }
}
