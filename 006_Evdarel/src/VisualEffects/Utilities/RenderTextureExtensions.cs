using UnityEngine;

namespace Evdarel.VisualEffects.Utilities
{
    public static class RenderTextureExtensions
    {
        /// <summary>
        /// Clears the texture to transparent black, leaving the active render target as it was.
        /// </summary>
        public static void Clear(this RenderTexture texture)
        {
            var previous = RenderTexture.active;
            RenderTexture.active = texture;
            GL.Clear(true, true, Color.clear);
            RenderTexture.active = previous;
        }
    }
}
