/*
 * Shakes the camera with a preset at a world position, or stops it.
 */
using UnityEngine;

namespace Evdarel.Screenshakes
{
    public interface IScreenshakeCamera
    {
        void Shake(ScreenshakePreset preset, Vector3 position);
        void Stop();
    }
}
