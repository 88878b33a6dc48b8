/*
 * Holds the globe's serialized country tiles and the adjacency graph between them, and answers
 * lookups over both. A tile's position in Tiles is also its node id in Graph and the id that
 * GetViewForCountry takes. Init builds a map from each tile's GameObject back to that index, and
 * Awake runs it. IndexOf therefore needs Awake or Init to have run first, because before that the
 * map is null.
 */
using System.Collections.Generic;
using System.Linq;
using Evdarel.Countries;
using Ralvevik.BlindUtilities.Structures.Graph;
using UnityEngine;

namespace Evdarel.Globe
{
    [DisallowMultipleComponent]
    public sealed class GlobeInfo : MonoBehaviour, IGlobeInfo, ICountriesViewRepository
    {
        public IReadOnlyList<ICountryInfo> Tiles => _tiles;
        public IImmutableGraph             Graph => _graph;

        /// <summary>
        /// Reads the distance of the first tile's local position from its parent's origin. An empty
        /// tile array throws here.
        /// </summary>
        public float Radius => _tiles[0].transform.localPosition.magnitude;

        [SerializeField]
        private CountryInfo[]           _tiles;

        [SerializeField]
        private UndirectedAdjacencyListGraph _graph;

        private Dictionary<GameObject, int> _tilesLookup;

        private void Awake() => Init();

        public void Init()
        {
            // A new dictionary is made on each call, so running Init again rebuilds the map
            // instead of adding to it.
            _tilesLookup = new Dictionary<GameObject, int>();

            for (int i = 0, count = _tiles.Length; i < count; i++)
            {
                // Dictionary.Add throws if two entries share a GameObject, so each tile must sit
                // on its own object.
                _tilesLookup.Add(_tiles[i].gameObject, i);
            }
        }

        /// <summary>
        /// Get index in Tiles
        /// </summary>
        public int IndexOf(GameObject tile) => _tilesLookup.TryGetValue(tile, out int id) ? id : -1;

        /// <summary>
        /// Get index in Tiles
        /// </summary>
        public int IndexOf(ICountryInfo tile) => IndexOf(tile.GameObject);

        /// <summary>
        /// Both arguments are Tiles indices, used directly as graph node ids. For example,
        /// AreNeighbours(3, 7) is true only if node 7 is in node 3's adjacency list.
        /// </summary>
        public bool AreNeighbours(int first, int second) => Graph[first].Contains(second);

        /// <summary>
        /// Returns the angle in degrees between the directions from the globe's world position to
        /// each point. Points on opposite sides of the center give 180.
        /// </summary>
        public float GetAngleBetweenPoints(Vector3 p1, Vector3 p2)
        {
            Vector3 center = transform.position;

            return Vector3.Angle(p1 - center, p2 - center);
        }

        public TileView GetViewForCountry(int graphId) => Tiles[graphId].TileView;
    }
}
