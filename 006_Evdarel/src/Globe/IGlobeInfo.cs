/*
 * Read-only view of the globe: country tiles, a tile graph and a radius, with lookups from a tile
 * model or GameObject to an int index and neighbour checks on those ints.
 */
using System.Collections.Generic;
using Evdarel.Countries;
using UnityEngine;

namespace Evdarel.Globe
{
    public interface IGlobeInfo
    {
        IReadOnlyList<ICountryInfo> Tiles { get; }
        Ralvevik.BlindUtilities.Structures.Graph.IImmutableGraph Graph { get; }
        float Radius { get; }
        int IndexOf(ICountryInfo tile);
        int IndexOf(GameObject tile);
        bool AreNeighbours(int first, int second);
        float GetAngleBetweenPoints(Vector3 p1, Vector3 p2);
    }
}
