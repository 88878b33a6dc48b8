/*
 * Draws range rings on the globe around an origin point. Each ring is the circle of points at a
 * given angular distance, in radians, from the origin as seen from the globe centre. Line
 * renderers come from a shared pool and are tracked while shown. They go back to the pool only
 * when ClearRanges is called, so earlier rings stay visible until then.
 */
using System.Collections.Generic;
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.Globe;
using JetBrains.Annotations;
using UnityEngine;
using Zenject;

namespace Evdarel.Rockets
{
    [UsedImplicitly]
    public sealed class CircleRangeDrawer : IRangeDrawer
    {
        private const int GRANULARITY = 36;
        /// <summary>
        /// 36 points spaced 10 degrees apart form each ring.
        /// </summary>
        private const float STEP = 360f / GRANULARITY;
        private const float DISTANCE_FROM_GLOBE_SURFACE = 0.25f;
        private readonly List<LineRenderer> _renderersInUse;
        private readonly MonoMemoryPool<LineRenderer> _renderersPool;
        /// <summary>
        /// Read once at construction, so any later change to the globe radius is not picked up.
        /// </summary>
        private readonly float _globeRadius;
        private readonly Vector3[] _positions;

        public CircleRangeDrawer( IGlobeInfo globeInfo, MonoMemoryPool<LineRenderer> renderersPool )
        {
            _globeRadius   = globeInfo.Radius;
            _positions     = new Vector3[GRANULARITY];
            _renderersPool = renderersPool.AssertNotNull();
            _renderersInUse = new List<LineRenderer>();
        }

        public void DrawRange( Vector3 origin, float radiansRange )
        {
            (Vector3 direction, Vector3 side) = GetDirectionAndSide( origin );
            DrawRangeInternal( radiansRange, direction, side );
        }

        public void DrawRanges( Vector3 origin, IReadOnlyList<float> radianRanges )
        {
            (Vector3 direction, Vector3 side) = GetDirectionAndSide( origin );

            for( int i = 0; i < radianRanges.Count; i++ )
            {
                DrawRangeInternal( radianRanges[i], direction, side );
            }
        }

        public void ClearRanges()
        {
            for( int i = 0; i < _renderersInUse.Count; i++ )
            {
                _renderersPool.Despawn( _renderersInUse[i] );
            }

            _renderersInUse.Clear();
        }

        private void DrawRangeInternal( float radiansRange, in Vector3 direction, in Vector3 side )
        {
            // The ring's radius is sin(range) times the globe radius plus a small margin, and its
            // centre lies cos(range) times the radius along the origin direction; a range of pi/2
            // centres the ring on the globe centre and gives a great circle of radius R + 0.25.
            float height    = Mathf.Sin( radiansRange ) * _globeRadius + DISTANCE_FROM_GLOBE_SURFACE;
            Vector3 heightV = Mathf.Cos( radiansRange ) * _globeRadius * direction;
            int i           = 0;

            for( float angle = 0; angle < 360; angle += STEP )
            {
                // Rotating the side vector around the origin direction sweeps the ring; the loop
                // runs 36 times, exactly filling _positions.
                Vector3 radiusV = Quaternion.AngleAxis( angle, direction ) * side * height;
                _positions[i++] = heightV + radiusV;
            }

            LineRenderer ren = _renderersPool.Spawn();
            ren.positionCount = _positions.Length;
            ren.SetPositions( _positions );
            ren.gameObject.SetActive( true );
            _renderersInUse.Add( ren );
        }

        /// <summary>
        /// side is perpendicular to both world up and the origin direction, so it serves as the
        /// starting radius vector of the ring.
        /// </summary>
        private static (Vector3 direction, Vector3 side) GetDirectionAndSide( Vector3 origin )
        {
            Vector3 direction = origin.normalized;
            Vector3 side      = Vector3.Cross( Vector3.up, direction ).normalized;
            return (direction, side);
        }
    }
}
