/*
 * Keeps a fog-of-war mask that reveal stamps clear, and fades global fog visibility in or out over
 * time. Reveal draws into a single-channel render texture with the same two-texture blit as the
 * other globe painters. Enable turns the FOG_OF_WAR keyword on, publishes the mask and starts a
 * fade toward 1. Disable starts a fade toward 0. The loop manager drives OnUpdate while a fade
 * runs. OnUpdate moves visibility and turns the keyword off once it reaches zero.
 */
using System;
using Ralvevik.BlindTime.Update.Listeners;
using Ralvevik.BlindTime.Update.Managers;
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.VisualEffects.Utilities;
using JetBrains.Annotations;
using UnityEngine;

namespace Evdarel.VisualEffects.GlobeEffects
{
    [UsedImplicitly]
    public sealed class FogOfWarPainter : IUpdateable, IDisposable
    {
        private static readonly int FogOfWar = Shader.PropertyToID("_FogOfWarTex");
        private static readonly int FogOfWarVisibility = Shader.PropertyToID("_FogOfWarVisibility");

        private readonly RenderTexture _fogOfWarTexture;
        private readonly RenderTexture _buffer;
        private readonly Settings _settings;
        private readonly ILoopManager _updateManager;
        /// <summary>
        /// Starts at 0 and is published on each update as _FogOfWarVisibility.
        /// </summary>
        private float _currentFogVisibility;
        private FogVisibilityFade _fogVisibilityFade;

        public int UpdatePriority => 0;

        public FogOfWarPainter(Settings settings, ILoopManager updateManager)
        {
            _settings = settings;
            _updateManager = updateManager.AssertNotNull();
            _fogOfWarTexture = RenderTexture.GetTemporary(settings.TextureWidth, settings.TextureHeight, 0, RenderTextureFormat.R8);
            _buffer = RenderTexture.GetTemporary(_fogOfWarTexture.descriptor);
            _currentFogVisibility = 0f;

            _fogOfWarTexture.Clear();
            _buffer.Clear();
            // Strength, tint and brush stay fixed for the painter's whole life; each Reveal sets
            // only position and size.
            _settings.FogDrawerMaterial.SetFloat(GlobePainterProperties.Strength, 1f);
            _settings.FogDrawerMaterial.SetColor(GlobePainterProperties.BrushTint, Color.white);
            _settings.FogDrawerMaterial.SetTexture(GlobePainterProperties.BrushTexture, _settings.RevealBrush);
            // Fog stays off until Enable, even though the mask already exists.
            Shader.DisableKeyword("FOG_OF_WAR");
        }

        public void Enable()
        {
            Shader.EnableKeyword("FOG_OF_WAR");
            Shader.SetGlobalTexture(FogOfWar, _fogOfWarTexture);
            _fogVisibilityFade = new FogVisibilityFade(1f, _settings.FadeSpeed);
            _updateManager.SubscribeTimeDependant(this);
        }

        public void Disable()
        {
            // The keyword and mask stay in place during the fade-out; OnUpdate removes them once
            // visibility reaches zero.
            _fogVisibilityFade = new FogVisibilityFade(0f, -_settings.FadeSpeed);
            _updateManager.SubscribeTimeDependant(this);
        }

        public void OnUpdate(float deltaTime)
        {
            // Snaps to the target and stops updating once the remaining distance is smaller than
            // this frame's step. For example, FadeSpeed 2 and deltaTime 0.15 give steps of 0.3, so
            // a fade-in goes 0.3, 0.6, 0.9 and then snaps to 1 and unsubscribes.
            if (Mathf.Abs(_currentFogVisibility - _fogVisibilityFade.Target) < Mathf.Abs(_fogVisibilityFade.Delta * deltaTime))
            {
                _updateManager.UnsubscribeTimeDependant(this);
                _currentFogVisibility = _fogVisibilityFade.Target;
            }
            else
            {
                _currentFogVisibility += deltaTime * _fogVisibilityFade.Delta;
            }

            // Once visibility reaches zero, the keyword is turned off and the mask is unbound,
            // which completes the fade-out that Disable started.
            if (_currentFogVisibility <= Mathf.Epsilon)
            {
                Shader.DisableKeyword("FOG_OF_WAR");
                Shader.SetGlobalTexture(FogOfWar, null);
            }

            Shader.SetGlobalFloat(FogOfWarVisibility, _currentFogVisibility);
        }

        public void Reveal(Vector3 point, float size)
        {
            _settings.FogDrawerMaterial.SetVector(GlobePainterProperties.Position, point);
            // AddSize widens every reveal by a fixed amount on top of the caller's size.
            _settings.FogDrawerMaterial.SetFloat(GlobePainterProperties.Size, size + _settings.AddSize);
            Graphics.Blit(_buffer, _fogOfWarTexture, _settings.FogDrawerMaterial, 0);
            Graphics.Blit(_fogOfWarTexture, _buffer);
        }

        public void Dispose()
        {
            RenderTexture.ReleaseTemporary(_fogOfWarTexture);
            RenderTexture.ReleaseTemporary(_buffer);
            // Unsubscribing here stops updates if the painter is disposed in the middle of a fade.
            _updateManager.UnsubscribeTimeDependant(this);
        }

        /// <summary>
        /// A fade target plus a signed rate per second; Disable uses a negative rate to move toward
        /// 0.
        /// </summary>
        private readonly struct FogVisibilityFade
        {
            public readonly float Target;
            public readonly float Delta;

            public FogVisibilityFade(float target, float delta)
            {
                Target = target;
                Delta = delta;
            }
        }

        [Serializable]
        public struct Settings
        {
            public int TextureWidth;
            public int TextureHeight;
            public Material FogDrawerMaterial;
            public Texture RevealBrush;
            public float AddSize;
            public float FadeSpeed;
        }
    }
}
