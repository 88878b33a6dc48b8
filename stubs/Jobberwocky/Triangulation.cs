// Stand-in for Jobberwocky GeometryAlgorithms' 2D triangulation: ear clipping of one simple polygon, either winding.
using System.Collections.Generic;
using Jobberwocky.GeometryAlgorithms.Source.Core;
using Jobberwocky.GeometryAlgorithms.Source.Parameters;
using UnityEngine;

namespace Jobberwocky.GeometryAlgorithms.Source.Parameters
{
    /// <summary>Left: triangles wind counter-clockwise in the polygon's plane (interior on the left of each edge).</summary>
    public enum Side
    {
        Left,
        Right
    }

    public class Triangulation2DParameters
    {
        public Vector3[] Boundary { get; set; }
        public Side Side { get; set; } = Side.Left;
    }
}

namespace Jobberwocky.GeometryAlgorithms.Source.Core
{
    public struct Vertex
    {
        public Vertex(Vector3 position) => Position = position;

        public Vector3 Position { get; set; }
    }

    public class Geometry
    {
        public Vertex[] Vertices { get; set; }
        public int[] Indices { get; set; }
    }
}

namespace Jobberwocky.GeometryAlgorithms.Source.API
{
    public class TriangulationAPI
    {
        private const float Epsilon = 1e-9f;

        /// <summary>Vertices are the boundary points as given; Indices a triangle list over them.</summary>
        public Geometry Triangulate2DRaw(Triangulation2DParameters parameters)
        {
            var boundary = parameters.Boundary ?? new Vector3[0];
            var vertices = new Vertex[boundary.Length];
            for (var i = 0; i < boundary.Length; i++)
                vertices[i] = new Vertex(boundary[i]);

            var points = Project(boundary);
            var ring = new List<int>();
            for (var i = 0; i < points.Length; i++)
            {
                // Repeated points (including a closing copy of the first) add no corner.
                if (ring.Count == 0 || (points[i] - points[ring[ring.Count - 1]]).sqrMagnitude > Epsilon)
                    ring.Add(i);
            }

            if (ring.Count > 1 && (points[ring[0]] - points[ring[ring.Count - 1]]).sqrMagnitude <= Epsilon)
                ring.RemoveAt(ring.Count - 1);

            var area = 0f;
            for (var i = 0; i < ring.Count; i++)
                area += Cross(points[ring[i]], points[ring[(i + 1) % ring.Count]]);
            if (area < 0f)
                ring.Reverse();

            var indices = new List<int>();
            while (ring.Count >= 3)
            {
                var ear = FindEar(points, ring);
                if (ear < 0)
                    break;
                var prev = ring[(ear + ring.Count - 1) % ring.Count];
                var next = ring[(ear + 1) % ring.Count];
                if (Cross(points[next] - points[ring[ear]], points[prev] - points[ring[ear]]) > Epsilon)
                {
                    if (parameters.Side == Side.Left)
                        indices.AddRange(new[] { prev, ring[ear], next });
                    else
                        indices.AddRange(new[] { prev, next, ring[ear] });
                }

                ring.RemoveAt(ear);
            }

            return new Geometry { Vertices = vertices, Indices = indices.ToArray() };
        }

        // A convex corner with no other corner inside its triangle; else a flat corner to drop; else any convex one.
        private static int FindEar(Vector2[] points, List<int> ring)
        {
            var fallback = -1;
            for (var i = 0; i < ring.Count; i++)
            {
                var a = points[ring[(i + ring.Count - 1) % ring.Count]];
                var b = points[ring[i]];
                var c = points[ring[(i + 1) % ring.Count]];
                var turn = Cross(b - a, c - b);
                if (turn <= Epsilon)
                {
                    if (Mathf.Abs(turn) <= Epsilon)
                        return i;
                    continue;
                }

                if (fallback < 0)
                    fallback = i;
                var empty = true;
                for (var j = 0; j < ring.Count && empty; j++)
                {
                    var p = points[ring[j]];
                    if (p != a && p != b && p != c && InTriangle(p, a, b, c))
                        empty = false;
                }

                if (empty)
                    return i;
            }

            return fallback;
        }

        private static bool InTriangle(Vector2 p, Vector2 a, Vector2 b, Vector2 c) =>
            Cross(b - a, p - a) >= 0f && Cross(c - b, p - b) >= 0f && Cross(a - c, p - c) >= 0f;

        private static float Cross(Vector2 u, Vector2 v) => u.x * v.y - u.y * v.x;

        // Drops the axis the polygon's normal (Newell) points along most, keeping a right-handed 2D frame.
        private static Vector2[] Project(Vector3[] boundary)
        {
            var n = Vector3.zero;
            for (var i = 0; i < boundary.Length; i++)
            {
                var p = boundary[i];
                var q = boundary[(i + 1) % boundary.Length];
                n += new Vector3((p.y - q.y) * (p.z + q.z), (p.z - q.z) * (p.x + q.x), (p.x - q.x) * (p.y + q.y));
            }

            var ax = Mathf.Abs(n.x);
            var ay = Mathf.Abs(n.y);
            var az = Mathf.Abs(n.z);
            var points = new Vector2[boundary.Length];
            for (var i = 0; i < boundary.Length; i++)
            {
                var p = boundary[i];
                points[i] = az >= ax && az >= ay ? new Vector2(p.x, p.y)
                    : ax >= ay ? new Vector2(p.y, p.z)
                    : new Vector2(p.z, p.x);
            }

            return points;
        }
    }
}
