/*
 * Accumulates brush stamps in a single-channel render texture that all shaders see as
 * _CharredRevealTex. Each Draw renders the previous state through the painter material into the
 * visible texture, then copies the result back into the buffer, so stamps build on each other.
 * Dispose returns both temporary textures.
 */
using System;
using Ralvevik.BlindUtilities.DataUtilities;
using Evdarel.VisualEffects.Utilities;
using JetBrains.Annotations;
using UnityEngine;

namespace Evdarel.VisualEffects.GlobeEffects
{
    [UsedImplicitly]
    public sealed class CharredEarthPainter : IDisposable
    {
        public static readonly int CharredShaderTex = Shader.PropertyToID("_CharredRevealTex");

        private readonly RenderTexture _charredTex;
        private readonly RenderTexture _buffer;
        private readonly Settings _settings;

        public CharredEarthPainter(Settings settings)
        {
            _settings = settings;
            // R8 keeps only a red channel, which is why the tint below is built from Color.red.
            _charredTex = RenderTexture.GetTemporary(settings.TextureWidth, settings.TextureHeight, 0, RenderTextureFormat.R8);
            _buffer = RenderTexture.GetTemporary(_charredTex.descriptor);
            _charredTex.Clear();
            _buffer.Clear();

            Shader.SetGlobalTexture(CharredShaderTex, _charredTex);
            // Multiplying a Color by a float scales all four channels, so a BrushStrength of 0.5
            // gives (0.5, 0, 0, 0.5).
            _settings.PainterMaterial.SetColor(GlobePainterProperties.BrushTint, _settings.BrushStrength * Color.red);
        }

        public void Draw(Vector3 point, float size)
        {
            _settings.PainterMaterial.SetVector(GlobePainterProperties.Position, point);
            _settings.PainterMaterial.SetFloat(GlobePainterProperties.Size, size);
            // A brush texture is picked again for every stamp.
            _settings.PainterMaterial.SetTexture(GlobePainterProperties.BrushTexture,
                _settings.RevealTextures.PickRandom());
            // Blit passes _buffer to the material as its main texture and writes pass 0 into
            // _charredTex; the second Blit copies that back so the next Draw starts from it.
            Graphics.Blit(_buffer, _charredTex, _settings.PainterMaterial, 0);
            Graphics.Blit(_charredTex, _buffer);
        }

        public void Dispose()
        {
            RenderTexture.ReleaseTemporary(_charredTex);
            RenderTexture.ReleaseTemporary(_buffer);
        }

        [Serializable]
        public struct Settings
        {
            public int TextureWidth;
            public int TextureHeight;
            public Texture[] RevealTextures;
            [Range(0f, 1f)] public float BrushStrength;
            public Material PainterMaterial;
        }
    }
}
