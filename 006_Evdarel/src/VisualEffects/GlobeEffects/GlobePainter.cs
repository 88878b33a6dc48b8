/*
 * Keeps the colour surface texture that shaders see globally as _SurfaceTex and stamps tinted
 * brush textures onto it. Draw sets position, size, tint and brush on the painter material. It
 * then renders the buffer through the material into the surface and copies the result back into
 * the buffer, so later stamps accumulate. The Brush overload forwards a brush's texture and tint,
 * and Dispose returns both temporary textures.
 */
using System;
using Evdarel.VisualEffects.Utilities;
using JetBrains.Annotations;
using UnityEngine;

namespace Evdarel.VisualEffects.GlobeEffects
{
    [UsedImplicitly]
    public sealed class GlobePainter : IDisposable
    {
        private static readonly int SurfaceShaderTex = Shader.PropertyToID("_SurfaceTex");

        private readonly RenderTexture _surfaceTex;
        private readonly RenderTexture _buffer;
        private readonly Settings _settings;

        public GlobePainter(Settings settings)
        {
            _settings = settings;
            // ARGB32 keeps full colour, unlike the single-channel charred and fog masks.
            _surfaceTex = RenderTexture.GetTemporary(settings.TextureWidth, settings.TextureHeight, 0, RenderTextureFormat.ARGB32);
            // Built from the surface descriptor, so both textures share size and format.
            _buffer = RenderTexture.GetTemporary(_surfaceTex.descriptor);
            _surfaceTex.Clear();
            _buffer.Clear();

            Shader.SetGlobalTexture(SurfaceShaderTex, _surfaceTex);
        }

        public void Draw(Vector3 point, float size, Texture2D brushTexture, Color tint)
        {
            _settings.PainterMaterial.SetVector(GlobePainterProperties.Position, point);
            _settings.PainterMaterial.SetFloat(GlobePainterProperties.Size, size);
            _settings.PainterMaterial.SetColor(GlobePainterProperties.BrushTint, tint);
            _settings.PainterMaterial.SetTexture(GlobePainterProperties.BrushTexture, brushTexture);
            // Pass 0 reads the previous state from _buffer; without the copy back below, the next
            // stamp would replace this one instead of adding to it.
            Graphics.Blit(_buffer, _surfaceTex, _settings.PainterMaterial, 0);
            Graphics.Blit(_surfaceTex, _buffer);
        }

        public void Draw(Vector3 point, float size, Brush brush)
        {
            Draw(point, size, brush.Texture, brush.Tint);
        }

        public void Dispose()
        {
            RenderTexture.ReleaseTemporary(_surfaceTex);
            RenderTexture.ReleaseTemporary(_buffer);
        }

        [Serializable]
        public struct Settings
        {
            public int TextureWidth;
            public int TextureHeight;
            public Material PainterMaterial;
        }
    }
}
