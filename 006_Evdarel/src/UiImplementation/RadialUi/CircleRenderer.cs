/*
 * Draws a flat circle outline in the XZ plane of this object's local space, using the required
 * LineRenderer, once in Awake from the serialized radius, width and resolution.
 */
using UnityEngine;

namespace Evdarel.UiImplementation.RadialUi
{
    [RequireComponent(typeof(LineRenderer))]
    public class CircleRenderer : MonoBehaviour
    {
        [SerializeField]
        private float _radius;
        [SerializeField]
        private float _width;
        [SerializeField]
        private int _resolution;
        
        private LineRenderer _lineRenderer;

        private void Awake()
        {
            _lineRenderer = GetComponent<LineRenderer>();
            
            DrawCircle();
        }

        private void DrawCircle()
        {
            _lineRenderer.startWidth = _width;
            _lineRenderer.endWidth = _width;
            // Two points beyond the resolution repeat the start of the circle and overlap it to
            // close the loop. For example, resolution 4 gives a 90° step and points at 0, 90, 180,
            // 270, 360 and 450 degrees.
            _lineRenderer.positionCount = _resolution + 2;
            // Local space makes the circle move, turn and scale with this transform.
            _lineRenderer.useWorldSpace = false;
            
            Vector3 pos = Vector3.zero;
            Vector3 center = pos;
            float stepSize = 360f / _resolution;
            for (int i = 0; i < _resolution + 2; i++)
            {
                pos.x = center.x + _radius * Mathf.Cos(Mathf.Deg2Rad*stepSize * i);
                pos.z = center.z + _radius * Mathf.Sin(Mathf.Deg2Rad*stepSize * i);
                _lineRenderer.SetPosition(i, pos);
            }
        }
    }
}
