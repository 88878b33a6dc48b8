/*
 * Finds the boundary loops of a triangle-list mesh. Every triangle contributes three edges, and an
 * edge seen twice cancels out, so only edges that belong to an odd number of triangles survive.
 * Each surviving edge is then recorded at both ends, which gives every border vertex up to two
 * neighbours. Walking from any unvisited border vertex to the neighbour it didn't come from traces
 * a closed loop, and each loop is appended to result as its own list. Working sets come from pools
 * and go back when the CompositeDisposable is disposed at method end.
 */
using Evdarel.Utilities;
using JetBrains.Annotations;
using ModestTree;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using UniRx;
using UnityEngine;
using Zenject;

namespace Evdarel.Procedural
{
    public static class MeshBorder
    {
        public static void GetBorderIndicesNonAlloc(int[] indices, List<List<int>> result)
        {
            Assert.IsNotNull(indices);
            Assert.That(indices.Length > 2);

            using var disposable = new CompositeDisposable();
            var edgesJanitor = new PoolJanitor<HashSet<UndirectedEdge>>(HashSetPool<UndirectedEdge>.Instance).AddTo(disposable);
            var uniqueVertsJanitor = new PoolJanitor<HashSet<int>>(HashSetPool<int>.Instance).AddTo(disposable);
            var borderJanitor = new PoolJanitor<Dictionary<int, int[]>>(DictionaryPool<int, int[]>.Instance).AddTo(disposable);

            var edges = edgesJanitor.Spawn();
            for (var i = 0; i < indices.Length; i++)
            {
                // Picks the next corner within the same triangle, wrapping around: i = 4 gives
                // base 3 and right 5, while i = 5 gives right 3.
                var baseTriIndex = i - i % 3;
                var rightIndex = baseTriIndex + (i + 1) % 3;

                var indexA = indices[i];
                var indexB = indices[rightIndex];
                var newEdge = new UndirectedEdge(indexA, indexB);
                // Add fails for a second occurrence, so the shared edge is removed; interior edges
                // shared by two triangles vanish this way.
                if (edges.Add(newEdge))
                    continue;

                edges.Remove(newEdge);
            }

            // A closed mesh leaves no edges, and result is left unchanged.
            if (edges.Count <= 0)
                return;

            var border = borderJanitor.Spawn();
            var uniqueVerts = uniqueVertsJanitor.Spawn();
            foreach (var edge in edges)
            {
                AddEdgeToBorder(border, edge.Start, edge.End);
                AddEdgeToBorder(border, edge.End, edge.Start);

                uniqueVerts.Add(edge.Start);
                uniqueVerts.Add(edge.End);
            }

            while (uniqueVerts.Count > 0)
            {
                var start = uniqueVerts.First();
                // -1 matches no neighbour, so the first step takes slot 0.
                var lastPoint = -1;
                var point = start;

                var segment = new List<int>();
                result.Add(segment);
                do
                {
                    segment.Add(point);
                    uniqueVerts.Remove(point);

                    var borderEntry = border[point];
                    // Takes the neighbour not just visited: in the loop 0-1-2, border[1] is {0,
                    // 2}, so arriving from 0 moves on to 2.
                    var nextPoint = borderEntry[0] == lastPoint
                        ? borderEntry[1]
                        : borderEntry[0];
                    lastPoint = point;
                    point = nextPoint;
                } while (point != start);
            }
        }

        private static void AddEdgeToBorder(IDictionary<int, int[]> border, int start, int end)
        {
            if (!border.TryGetValue(start, out var entry))
            {
                entry = new int[2];
                entry[0] = end;
                entry[1] = -1;
                border[start] = entry;
                return;
            }

            // An unfilled second slot is recognised by -1, which is never a vertex index.
            if (entry[1] != -1)
            {
                // A third border edge at one vertex, as where two holes touch, cannot be walked as
                // a single loop.
                throw new MalformedMeshException(start, new[] {entry[0], entry[1], end},
                    $"Malformed mesh at point: {start}");
            }

            entry[1] = end;
        }

        private readonly struct UndirectedEdge : IEquatable<UndirectedEdge>
        {
            [UsedImplicitly] public int Start { get; }
            [UsedImplicitly] public int End { get; }

            public UndirectedEdge(int start, int end)
            {
                // Ordering the ends makes (5, 2) and (2, 5) the same edge for the hash set.
                Start = Mathf.Min(start, end);
                End = Mathf.Max(start, end);
            }

            public bool Equals(UndirectedEdge other)
            {
                return Start == other.Start && End == other.End;
            }

            public override bool Equals(object obj)
            {
                return obj is UndirectedEdge other && Equals(other);
            }

            public override int GetHashCode()
            {
                unchecked
                {
                    // ReSharper disable NonReadonlyMemberInGetHashCode
                    return Start * 397 ^ End;
                    // ReSharper restore NonReadonlyMemberInGetHashCode
                }
            }
        }
    }
}
