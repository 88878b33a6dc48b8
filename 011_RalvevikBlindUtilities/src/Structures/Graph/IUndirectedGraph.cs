using Ralvevik.BlindUtilities.Science.Shapes3D;
using UnityEngine;

namespace Ralvevik.BlindUtilities.Structures.Graph {
    // Undirected graph with basic graph operations.
    public interface IUndirectedGraph : IGraph {
        /// <summary>
        /// Number of edges touching the given node.
        /// </summary>
        int Degree(int node);
    }
}
