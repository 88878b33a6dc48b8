/*
 * Appends a closed ribbon along a loop of points to the mesh's existing data. It reads the current
 * vertices, normals, colours, UVs and submesh 0 triangles, and adds two vertices per point, offset
 * to either side in the plane facing faceDirection. It then joins neighbouring pairs with two
 * triangles each and writes everything back. The loop runs one row past the last point, reusing
 * the first point via Mod, so the strip closes.
 */
using Ralvevik.BlindUtilities.Science;
using Evdarel.Utilities;
using ModestTree;
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.Assertions;
using Zenject;
// ReSharper disable PossibleNullReferenceException

namespace Evdarel.Procedural
{
    public static class MeshLine
    {
        public static void CreateLine(Mesh mesh, IReadOnlyList<Vector3> localPoints, float width, Vector3 faceDirection)
        {
            // With fewer than two points, it logs and leaves the mesh untouched.
            if (localPoints.Count < 2)
            {
                Debug.LogError("passed less than two points to line renderer!");
                return;
            }

            mesh = mesh ? mesh : new Mesh();
            using var disposable = new CompositeDisposable();
            var vec3Janitor = new PoolJanitor<List<Vector3>>(ListPool<Vector3>.Instance).AddTo(disposable);
            var vec2Janitor = new PoolJanitor<List<Vector2>>(ListPool<Vector2>.Instance).AddTo(disposable);
            var colorJanitor = new PoolJanitor<List<Color>>(ListPool<Color>.Instance).AddTo(disposable);
            var intJanitor = new PoolJanitor<List<int>>(ListPool<int>.Instance).AddTo(disposable);

            var vectors = vec3Janitor.Spawn();
            var normals = vec3Janitor.Spawn();
            var colors = colorJanitor.Spawn();
            var uvs = vec2Janitor.Spawn();

            // Get the previous mesh arrays to modify and affix it to the original
            mesh.GetVertices(vectors);
            mesh.GetNormals(normals);
            mesh.GetColors(colors);
            mesh.GetUVs(0, uvs);

            // New vertices follow the existing ones, so the triangle indices below are offset by
            // this count.
            var vertexStart = vectors.Count;
            // One extra row closes the ribbon: 4 points give 5 rows and 10 new vertices.
            var count = localPoints.Count + 1;

            int vertexAmountIncrease = count * 2;

            // I call "Capacity" so the addition is efficiently done
            vectors.Capacity += vertexAmountIncrease;
            normals.Capacity += vertexAmountIncrease;
            colors.Capacity += vertexAmountIncrease;
            uvs.Capacity += vertexAmountIncrease;

            for (int i = 0, upper = count; i < upper; i++)
            {
                Vector3 point = localPoints[i.Mod(upper - 1)];
                Vector3 left = localPoints[(i - 1).Mod(upper - 1)];
                Vector3 right = localPoints[(i + 1).Mod(upper - 1)];

                Vector3 nextInDirectionOfCurrent = (point - left).normalized;
                Vector3 currentInDirectionOfNext = (right - point).normalized;
                Vector3 lineDirection = Vector3.Cross((currentInDirectionOfNext + nextInDirectionOfCurrent).normalized, faceDirection);

                // Angle between vector CB and vector CA
                float angle = Vector3.Angle(-nextInDirectionOfCurrent, currentInDirectionOfNext) * Mathf.Deg2Rad;

                // A zero angle, where the line doubles back, is treated as straight, giving the
                // base width instead of hitting the 4× cap.
                if (angle <= Mathf.Epsilon)
                    angle = Mathf.PI;

                // The offset per side widens at sharp corners. A straight point (180°) gives
                // width/2, which the clamp raises to width; 60° gives width; 20° gives about 2.9
                // width; below about 14° the offset is capped at 4 width.
                var lineExtraWidth = Mathf.Clamp(width / (2 * Mathf.Sin(angle / 2)), width, 4 * width);

                var pointUpOffset = point + lineDirection * lineExtraWidth;
                var pointDownOffset = point - lineDirection * lineExtraWidth;

                // Vertices along the curve
                vectors.Add(pointUpOffset);
                vectors.Add(pointDownOffset);

                // Normals (for lights)
                normals.Add(faceDirection);
                normals.Add(faceDirection);

                // Colors
                colors.Add(Color.black);
                colors.Add(Color.red);

                // UV 
                float uvPercentage = i / (upper - 1f);
                uvs.Add(new Vector2(uvPercentage, 0));
                uvs.Add(new Vector2(uvPercentage, 1));
            }

            var triangles = intJanitor.Spawn();
            mesh.GetTriangles(triangles, 0);
            triangles.Capacity += count * 6;

            for (int i = 0, upper = count - 1; i < upper; i++)
            {
                // Rows i and i+1 form a quad of vertices v..v+3, split into two triangles.
                int v = vertexStart + i * 2;
                triangles.Add(v + 0);
                triangles.Add(v + 2);
                triangles.Add(v + 1);

                triangles.Add(v + 1);
                triangles.Add(v + 2);
                triangles.Add(v + 3);
            }

            mesh.SetVertices(vectors);
            mesh.SetUVs(0, uvs);
            mesh.SetNormals(normals);
            mesh.SetColors(colors);
            mesh.SetTriangles(triangles, 0);
        }
    }
}
