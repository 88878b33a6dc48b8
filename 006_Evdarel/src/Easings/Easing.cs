using System;
using System.Collections.Generic;
using System.IO;
using Ralvevik.BlindUtilities.Science.CurveUtils;
using Ralvevik.MVRP.Model;
using UnityEngine;

namespace Evdarel.Easings
{
    /// <summary>
    /// A path over t in [0, 1]: Linear and Slerp run between two points, QuadraticBezier uses three
    /// and CubicBezier four. Setup reuses the point list, so a cached easing passed by ref does not
    /// allocate; sampling reads the last points of the list.
    /// </summary>
    [Serializable]
    public struct Easing
    {
        // Parameter distance used to estimate the tangent.
        private const float TANGENT_STEP = 0.001f;

        public EasingType EasingType;
        public List<Vector3> Points;

        public static Easing CreateEmpty()
        {
            return new Easing { EasingType = EasingType.Null, Points = new List<Vector3>(4) };
        }

        public static Easing Deserialize(ByteArrayConverter converter)
        {
            var easing = CreateEmpty();
            easing.EasingType = (EasingType)converter.ReadInt();
            int count = converter.ReadInt();
            for (int i = 0; i < count; i++)
            {
                easing.Points.Add(converter.ReadVector3());
            }

            return easing;
        }

        public void SetupNull() => Setup(EasingType.Null);
        public void SetupLinear(Vector3 from, Vector3 to) => Setup(EasingType.Linear, from, to);
        public void SetupSlerp(Vector3 from, Vector3 to) => Setup(EasingType.Slerp, from, to);

        public void SetupQuadraticBezier(Vector3 p0, Vector3 p1, Vector3 p2) =>
            Setup(EasingType.QuadraticBezier, p0, p1, p2);

        public void SetupCubicBezier(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3) =>
            Setup(EasingType.CubicBezier, p0, p1, p2, p3);

        /// <summary>
        /// t is clamped to [0, 1]; a Null easing or one without points samples the origin.
        /// </summary>
        public Vector3 Sample(float t)
        {
            if (Points == null || Points.Count == 0)
            {
                return Vector3.zero;
            }

            switch (EasingType)
            {
                case EasingType.Linear:
                    return Vector3.Lerp(At(0, 2), At(1, 2), t);
                case EasingType.Slerp:
                    return Vector3.Slerp(At(0, 2), At(1, 2), Mathf.Clamp01(t));
                case EasingType.QuadraticBezier:
                    return Bezier.SampleQuadratic(t, At(0, 3), At(1, 3), At(2, 3));
                case EasingType.CubicBezier:
                    return Bezier.SampleCubic(t, At(0, 4), At(1, 4), At(2, 4), At(3, 4));
                default:
                    return Vector3.zero;
            }
        }

        /// <summary>
        /// The rotation looks along the path with its up pointing away from the globe centre.
        /// </summary>
        public (Vector3 position, Quaternion rotation) SampleWithTangentOrientation(float t)
        {
            t = Mathf.Clamp01(t);
            Vector3 position = Sample(t);
            Vector3 tangent = Sample(Mathf.Min(1f, t + TANGENT_STEP)) - Sample(Mathf.Max(0f, t - TANGENT_STEP));
            if (tangent.sqrMagnitude < 1e-12f)
            {
                return (position, Quaternion.LookRotation(position));
            }

            return (position, Quaternion.LookRotation(tangent, position));
        }

        /// <summary>
        /// Layout: type and point count as 4-byte ints, then x, y, z floats per point.
        /// </summary>
        public byte[] Serialize()
        {
            int count = Points?.Count ?? 0;
            using (var stream = new MemoryStream(8 + count * 12))
            using (var writer = new BinaryWriter(stream))
            {
                writer.Write((int)EasingType);
                writer.Write(count);
                for (int i = 0; i < count; i++)
                {
                    writer.Write(Points[i].x);
                    writer.Write(Points[i].y);
                    writer.Write(Points[i].z);
                }

                writer.Flush();
                return stream.ToArray();
            }
        }

        private void Setup(EasingType type, params Vector3[] points)
        {
            EasingType = type;
            if (Points == null)
            {
                Points = new List<Vector3>(points.Length);
            }
            else
            {
                Points.Clear();
            }

            Points.AddRange(points);
        }

        // Point i of the last `count` points; a shorter list repeats its first point.
        private Vector3 At(int i, int count)
        {
            return Points[Mathf.Max(0, Points.Count - count + i)];
        }
    }
}
