/*
 * Lines are drawn from this object to each target, in the research window's local frame with the
 * window's origin as the center of a circular layout. Each target gets its own LineRenderer; the
 * serialized one serves as a template and is cloned when there are more targets than renderers.
 * SetTargets only stores the targets and clears the drawn flag, and the points are computed on the
 * next OnEnable. A target almost in the same direction gets a straight line, one at almost the
 * same radius gets an arc, and any other target gets a radial segment followed by an arc.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Evdarel.Research.View;
using UnityEngine;
using Zenject;

namespace Evdarel.UiImplementation.Widgets
{
    public sealed class ResearchConnector : MonoBehaviour
    {
        /// <summary>
        /// The window's transform; its origin is the center all angles and radii are measured from.
        /// </summary>
        private Transform _originTransform = null;
        [SerializeField]
        private LineRenderer _lineRenderer = null;
        [SerializeField]
        private float _forwardConnectionAngleMargin = 1f;
        [SerializeField]
        private float _sideConnectionDistanceMargin = 0.1f;
        [SerializeField]
        private float _segmentLength = 0.1f;
        [SerializeField]
        private float _width = 0.1f;
        [SerializeField] private float _minSideConnectorLength = 0.2f;

        private Transform[] _targets = null;
        /// <summary>
        /// Set once Connect has run for the current targets; SetTargets clears it.
        /// </summary>
        private bool _pointsSet = false;

        private List<LineRenderer> _renderers;

        [Inject]
        private void Init(ResearchWindow window)
        {
            _originTransform = window.transform;
            // The serialized renderer is the first entry and the template for any clones.
            _renderers = new List<LineRenderer>() { _lineRenderer };
        }

        private void OnEnable()
        {
            // Points are drawn only on enable, so targets set while the object is already enabled
            // wait until it is enabled again.
            if(!_pointsSet
            && _targets != null)
            {
                Connect();
            }
        }

        public void SetTargets(Transform[] targets)
        {
            _pointsSet = false;
            _targets = targets;
            while(_targets.Length > _renderers.Count )
            {
                // Clones are added but never removed, so the list only grows.
                var go = Instantiate(_lineRenderer.gameObject, transform);
                _renderers.Add(go.GetComponent<LineRenderer>());
            }
        }

        private void Connect()
        {
            for( int i = 0; i < _targets.Length; ++i )
            {
                var renderer = _renderers[i];
                renderer.widthMultiplier = _width;
                // The function is chosen from the target's position and then applied to that same
                // position.
                var pointordering = GetMakeConnectionFunction(_targets[i].position);
                var points = pointordering(_targets[i].position);
                renderer.positionCount = points.Length;
                renderer.SetPositions(points.ToArray());
            }

            _pointsSet = true;
        }

        private Func<Vector3, Vector3[]> GetMakeConnectionFunction(Vector3 target)
        {
            var myPosition = _originTransform.InverseTransformPoint(transform.position);
            var targetPosition = _originTransform.InverseTransformPoint(target);
            // Vector2.Angle uses only x and y and gives the unsigned angle, 0 to 180, between the
            // two directions from the window origin. Example: with margin 1, a target 0.5 degrees
            // off gets a straight line.
            float connectionAngle = Vector2.Angle(myPosition, targetPosition);

            if(connectionAngle < _forwardConnectionAngleMargin)
            {
                return MakeForwardConnection;
            }

            // Difference in distance from the origin. Example: radii 3.0 and 3.05 with margin 0.1
            // give an arc.
            float distance = Mathf.Abs(myPosition.magnitude - targetPosition.magnitude);
            if(distance < _sideConnectionDistanceMargin)
            {
                return MakeSideConnection;
            }

            return MakeBrokenConnection;
        }

        private Vector3[] MakeForwardConnection(Vector3 target)
        {
            return new Vector3[]
            {
                transform.position,
                target
            };
        }

        private Vector3[] MakeSideConnection(Vector3 target)
        {
            return GetSideConnectorPoints(transform.position, target);
        }

        /// <summary>
        /// Goes radially from the start to the target's radius, then along an arc to the target;
        /// the arc is built from the target back and then reversed, so its first point is where the
        /// radial segment ends.
        /// </summary>
        private Vector3[] MakeBrokenConnection(Vector3 target)
        {
            var start = transform.position;
            var IORadius = _originTransform.InverseTransformPoint(target);
            // Point along the start's direction from the origin, at the target's radius.
            var sideConnectorOriginLocalPosition = _originTransform.InverseTransformPoint(start).normalized * IORadius.magnitude;
            var sideConnectorOriginWorldPosition = _originTransform.TransformPoint(sideConnectorOriginLocalPosition);

            // Built from the target toward the radial end; the arc's last point lies at the radial
            // end's angle, so after reversing it is the first.
            var sideConnectionpoints = GetSideConnectorPoints(target, sideConnectorOriginWorldPosition);
            Array.Reverse(sideConnectionpoints);
            // The radial end appears twice in a row: once here, and again as the first arc point.
            var connectionPoints =  new Vector3[] {start, sideConnectionpoints.First() };
            var res = new Vector3[connectionPoints.Length + sideConnectionpoints.Length];

            Array.Copy(connectionPoints, res, connectionPoints.Length);
            Array.Copy(sideConnectionpoints, 0, res, connectionPoints.Length, sideConnectionpoints.Length);

            return res;
        }

        private Vector3[] GetSideConnectorPoints(Vector3 origin, Vector3 destination)
        {
            // The arc radius is the world distance of the destination from the window origin.
            var radius = Vector3.Distance(destination, _originTransform.position);
            // Signed angle, -180 to 180, from origin to destination; its sign sets which way the
            // arc turns.
            var connectionAngle = Vector2.SignedAngle(_originTransform.InverseTransformPoint(origin), _originTransform.InverseTransformPoint(destination));
            // Arc length r·|θ|. Example: r = 2, θ = 30° gives about 1.047, and with segment 0.1
            // that is 10 points.
            var length = radius * Mathf.Abs(connectionAngle * Mathf.Deg2Rad);
            var numberOfPoints = Mathf.FloorToInt(length / _segmentLength);
            // Angle of the origin from the +x axis, moved into 0 to 360.
            var startAngle = Vector2.SignedAngle(Vector2.right, _originTransform.InverseTransformPoint(origin));
            if(startAngle < 0f)
                startAngle += 360f;

            //Handle case for when circle is small and has to compensate with number of points
            if(length < _minSideConnectorLength)
                numberOfPoints += Mathf.RoundToInt((_minSideConnectorLength - length) / _segmentLength);
            // Equal steps make the last point land exactly at startAngle + connectionAngle, the
            // destination's direction.
            var angleIncrement = connectionAngle / numberOfPoints;

            // One extra slot for the origin itself at index 0.
            Vector3[] points = new Vector3[numberOfPoints + 1];
            points[0] = origin;
            for(int i = 0; i < numberOfPoints; ++i)
            {
                var angle = startAngle + angleIncrement * (i + 1);
                points[i + 1] = GetPointOnCircle(angle, radius);
            }
            return points;
        }

        private Vector3 GetPointOnCircle(float angle, float radius)
        {
            // Points lie on a circle in the x-y plane around the window's world position; z is
            // taken from that position.
            var point = _originTransform.position;
            point.x += radius * Mathf.Cos(angle * Mathf.Deg2Rad);
            point.y += radius * Mathf.Sin(angle * Mathf.Deg2Rad);
            return point;
        }
    }
}
