using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ralvevik.BlindUtilities.Structures.Graph
{
    /// <summary>
    /// Nodes are ids 0..NodeCount-1; each edge is listed under both of its ends. Serialized as one
    /// neighbour list per node: {"_nodes": [{"Neighbours": [1, 2]}, {"Neighbours": [0]}, ...]}.
    /// </summary>
    [Serializable]
    public sealed class UndirectedAdjacencyListGraph : IUndirectedGraph
    {
        [Serializable]
        private sealed class Node
        {
            public List<int> Neighbours = new List<int>();
        }

        [SerializeField] private List<Node> _nodes = new List<Node>();

        public int NodeCount => _nodes.Count;

        public int EdgeCount
        {
            get
            {
                var ends = 0;
                for (var i = 0; i < _nodes.Count; i++) ends += _nodes[i].Neighbours.Count;
                return ends / 2;
            }
        }

        public IReadOnlyList<int> this[int nodeId] => _nodes[nodeId].Neighbours;

        public IReadOnlyList<int> Adjacent(int nodeId) => _nodes[nodeId].Neighbours;

        public int Degree(int node) => _nodes[node].Neighbours.Count;

        /// <summary>
        /// Adds the nodes up to the larger id if needed; an edge already present is not doubled.
        /// </summary>
        public void AddEdge(int a, int b)
        {
            while (_nodes.Count <= Math.Max(a, b)) _nodes.Add(new Node());
            if (_nodes[a].Neighbours.Contains(b)) return;
            _nodes[a].Neighbours.Add(b);
            // A self-loop is listed once.
            if (a != b) _nodes[b].Neighbours.Add(a);
        }

        public void RemoveEdge(int a, int b)
        {
            if (Math.Max(a, b) >= _nodes.Count) return;
            _nodes[a].Neighbours.Remove(b);
            _nodes[b].Neighbours.Remove(a);
        }
    }
}
