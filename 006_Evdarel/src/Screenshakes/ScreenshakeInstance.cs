/*
 * Holds one shake's preset, source position and elapsed time, and computes its current strength
 * from them.
 */
using UnityEngine;

namespace Evdarel.Screenshakes
{
    public struct ScreenshakeInstance
    {
        public readonly ScreenshakePreset Preset;
        public readonly Vector3           Position;
        public          float             Timer;

        public ScreenshakeInstance(ScreenshakePreset preset, Vector3 position)
        {
            Preset   = preset;
            Position = position;
            Timer    = 0;
        }

        public float CalculateIntensity(Vector3 cameraPosition)
        {
            // Strength is the preset intensity, times the shake curve at elapsed time over Time (0
            // to 1 over its life), times the distance curve at this angle between the two position
            // vectors divided by MaxDistance.
            var distanceToCamera = Vector3.Angle(cameraPosition, Position);
            return Preset.Intensity *
                   Preset.ShakeCurve.Evaluate(Timer / Preset.Time) *
                   Preset.DistanceCurve.Evaluate(distanceToCamera / Preset.MaxDistance);
        }
    }
}
