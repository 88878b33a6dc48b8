/*
 * Draws an arc between two points around the globe, raised SurfaceOffset above its surface. It
 * rotates the start direction toward the end in equal steps and writes Resolution points to the
 * LineRenderer.
 */
using System;
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.Globe;
using JetBrains.Annotations;
using UnityEngine;

namespace Evdarel.VisualEffects.GlobeEffects
{
    [UsedImplicitly]
    public sealed class GlobeLineRenderer : IGlobeLineRenderer
    {
        private readonly IGlobeInfo _globeInfo;
        private readonly Settings _settings;

        public GlobeLineRenderer(IGlobeInfo globeInfo, Settings settings)
        {
            _globeInfo = globeInfo.AssertNotNull();
            _settings = settings;
        }

        public void DrawLine(LineRenderer lineRenderer, Vector3 start, Vector3 end)
        {
            lineRenderer.positionCount = _settings.Resolution;
            // Vector3.Angle gives degrees while RotateTowards takes radians. For example,
            // Resolution 5 with endpoints 90 degrees apart gives 22.5-degree steps, placing points
            // at 0, 22.5, 45, 67.5 and 90 degrees.
            float angle = (Vector3.Angle(start, end) / (_settings.Resolution - 1)) * Mathf.Deg2Rad;
            Vector3 s = start.normalized;
            // Endpoints are treated as directions from the origin and moved out to radius plus
            // offset; RotateTowards with a zero magnitude delta keeps that length for every point.
            s = s * _settings.SurfaceOffset + s * _globeInfo.Radius;
            Vector3 e = end.normalized;
            e = e * _settings.SurfaceOffset + e * _globeInfo.Radius;

            for (int i = 0; i < _settings.Resolution; i++)
            {
                Vector3 point = Vector3.RotateTowards(s, e, angle * i, 0f);
                lineRenderer.SetPosition(i, point);
            }
        }

        [Serializable]
        public struct Settings
        {
            public int Resolution;
            public float SurfaceOffset;
        }
    }
}
