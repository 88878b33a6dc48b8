/*
 * Draws a line from start to end on a caller-supplied Unity LineRenderer.
 */
using UnityEngine;

namespace Evdarel.VisualEffects.GlobeEffects
{
    public interface IGlobeLineRenderer
    {
        void DrawLine(LineRenderer lineRenderer, Vector3 start, Vector3 end);
    }
}
