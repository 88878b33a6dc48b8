/*
 * Graph contracts over integer node ids: read-only counts and adjacency lists, plus a mutable
 * variant that adds and removes edges.
 */
using System.Collections.Generic;

namespace Ralvevik.BlindUtilities.Structures.Graph {
    // Changeable graph.
    public interface IGraph : IImmutableGraph {
        void AddEdge(int a, int b);
        void RemoveEdge(int a, int b);
    }

    // Read-only graph.
    public interface IImmutableGraph {
        int NodeCount { get; }
        int EdgeCount { get; }
        IReadOnlyList<int> this[int nodeId] { get; }
        IReadOnlyList<int> Adjacent(int nodeId);
    }
}
