/*
 * Draws an easing as a polyline on the attached LineRenderer by sampling it at evenly spaced
 * parameters from 0 to 1. Hiding only disables the renderer. Init has to run through injection
 * before either call, because both calls use the stored renderer.
 */
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.Utilities.Logging;
using UnityEngine;
using Zenject;
using Easing = Evdarel.Easings.Easing;

namespace Evdarel.Trajectories
{
    [RequireComponent(typeof(LineRenderer))]
    public sealed class LineTrajectoryRenderer : MonoBehaviour, ITrajectoryRenderer
    {
        /// <summary>
        /// Number of line segments to draw. A value of zero or less makes ShowTrajectory log a
        /// warning and return without touching the renderer.
        /// </summary>
        [SerializeField] private int _resolution;
        private LineRenderer _lineRenderer;
        
        [Inject]
        public void Init(LineRenderer lineRenderer)
        {
            _lineRenderer = lineRenderer.AssertNotNull();
        }

        public void ShowTrajectory(Easing trajectory)
        {
            if (_resolution <= 0)
            {
                BlindLog.Warning("Trajectory resolution should be > 0 to be rendered");
                return;
            }
            
            // There is one more point than there are segments, so both ends are included. With
            // _resolution 4 the five points are sampled at t = 0, 0.25, 0.5, 0.75 and 1.
            var positionCount = _resolution + 1;
            _lineRenderer.enabled = true;
            _lineRenderer.positionCount = positionCount;

            var step = 1.0f / _resolution;
            var result = new Vector3[positionCount];
            
            for (var i = 0; i <= _resolution; ++i)
            {
                float t = i * step;
                result[i] = trajectory.Sample(t);
            }
            
            _lineRenderer.SetPositions(result);
        }

        public void HideTrajectories()
        {
            _lineRenderer.enabled = false;
        }
    }
}
