/*
 * Produces a camera shake offset each frame by blending all active shake instances and sampling
 * Perlin noise with the blend. Shake adds an instance and subscribes to the loop manager on the
 * first one. OnUpdate then ages every instance, sums their intensities, weights roughness by
 * intensity, and writes the noised, scaled offset into the shake transform's local position. When
 * the last instance expires, Stop clears the list, unsubscribes and zeroes the offset, so the
 * camera only receives updates while something is shaking.
 */
using System;
using System.Collections.Generic;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.BlindUtilities.Science;
using Ralvevik.BlindTime.Update.Listeners;
using Ralvevik.BlindTime.Update.Managers;
using Evdarel.MelbeLor.MenuCamera;
using JetBrains.Annotations;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Evdarel.Screenshakes
{
    [UsedImplicitly]
    public sealed class ScreenshakeCamera : IUpdateable, IDisposable, IScreenshakeCamera
    {
        /// <summary>
        /// Bound of the random starting noise time, so each camera samples a different stretch of
        /// the noise field.
        /// </summary>
        private const float RANDOM_TIMER_SEED = 1000;

        private readonly CameraData _cameraData;
        private readonly ILoopManager _updateManager;
        private readonly List<ScreenshakeInstance> _screenshakes;
        private readonly Settings _settings;
        /// <summary>
        /// Noise sample coordinate; it moves by elapsed time scaled by roughness and is never
        /// reset, not even by Stop.
        /// </summary>
        private float _internalTimer;

        public int UpdatePriority => 0;

        [Serializable]
        public sealed class Settings
        {
            public float MaxIntensity;
            public float MaxRoughness;
            public Vector3 PositionMultiplier;
        }

        public ScreenshakeCamera(CameraData cameraData, ILoopManager updateManager, Settings settings)
        {
            _cameraData = BlindAssertions.AssertNotNull(cameraData);
            _updateManager = BlindAssertions.AssertNotNull(updateManager);
            _settings = BlindAssertions.AssertNotNull(settings);

            _screenshakes = new List<ScreenshakeInstance>();
            _internalTimer = Random.Range(-RANDOM_TIMER_SEED, RANDOM_TIMER_SEED); // Random initial offset
        }

        public void OnUpdate(float deltaTime)
        {
            float resIntensity = 0, resRoughness = 0;

            // Iterates backwards so that RemoveAt does not shift the entries still to be visited.
            for (var i = _screenshakes.Count - 1; i >= 0; i--)
            {
                var shake = _screenshakes[i];

                shake.Timer += deltaTime;

                // A shake ends once its timer passes its preset time, and it adds nothing to this
                // frame.
                if (shake.Timer > shake.Preset.Time)
                {
                    _screenshakes.RemoveAt(i);
                    if (_screenshakes.Count == 0)
                    {
                        Stop(); // <-- no screenshake anymore!
                        return;
                    }
                    
                }
                else
                {
                    _screenshakes[i] = shake; // <-- the struct has to be set as it's a value type

                    var instanceIntensity = shake.CalculateIntensity(_cameraData.CameraTransform.position);
                    resIntensity += instanceIntensity;
                    resRoughness += shake.Preset.Roughness * instanceIntensity;
                }
            }

            var clampedResIntensity = Mathf.Clamp(resIntensity, 0, _settings.MaxIntensity);
            // Roughness is averaged by intensity. Shakes of intensity 2 with roughness 10 and
            // intensity 1 with roughness 4 give 24 / 3 = 8 before the clamp. A total intensity of
            // zero yields 0 instead of dividing by zero.
            var resRoughnessFinal = resIntensity > 0
                    ? Mathf.Clamp(resRoughness / resIntensity, 0, _settings.MaxRoughness) // <-- clamping is mandatory!
                    : 0f;

            // With a final roughness of 0 the timer stops, so the noise sample stays fixed.
            _internalTimer += deltaTime * resRoughnessFinal; // <-- roughness influences the speed the timer goes forward

            // Adjust the result here!
            var result = new Vector3(
                BlindMath.Map(Mathf.PerlinNoise(_internalTimer, 0), 0, 1, -1, 1),
                BlindMath.Map(Mathf.PerlinNoise(0, _internalTimer), 0, 1, -1, 1),
                BlindMath.Map(Mathf.PerlinNoise(_internalTimer, _internalTimer), 0, 1, -1, 1)) * clampedResIntensity;
            // Each noise sample, roughly 0 to 1, has been mapped to -1 to 1 and multiplied by the
            // clamped intensity. This per-axis scale then applies, so a zero axis in
            // PositionMultiplier removes shake on that axis.
            result.Scale(_settings.PositionMultiplier);

            _cameraData.CameraShake.localPosition = result;
        }

        /// <inheritdoc/>
        public void Shake(ScreenshakePreset preset, Vector3 position)
        {
            // New instances start with a timer of 0. The list being non-empty is what keeps the
            // camera subscribed.
            _screenshakes.Add(new ScreenshakeInstance(preset, position));

            // listener has to be added only once!
            if (_screenshakes.Count == 1)
            {
                // <-- activation on the first instance
                _updateManager.SubscribeTimeDependant(this);
            }
        }

        /// <summary>
        /// Stops the Screenshake Camera.
        /// </summary>
        public void Stop()
        {
            // Reached from OnUpdate when the last shake expires, and from Dispose.
            _screenshakes.Clear();
            _updateManager.UnsubscribeTimeDependant(this);
            // Resets the offset so the camera rests at its unshaken pose.
            _cameraData.CameraShake.localPosition = Vector3.zero;
        }

        public void Dispose()
        {
            Stop();
        }
    }
}
