/*
 * Groups country indices by region, so callers can list the countries of a region or look up the
 * region of a country. The provider is created with the scene's GlobeInfo. Initialize must then
 * run before any lookups, because it fills the region map by walking Tiles in index order. The
 * stored indices are Tiles indices, the same ids the globe graph uses.
 */
using System.Collections.Generic;
using Ralvevik.BlindUtilities.DataUtilities;
using Ralvevik.BlindUtilities.DebugUtilities;
using UnityEngine;
using Zenject;

namespace Evdarel.Globe
{
    public sealed class GlobeRegionProvider : IRegionProvider, IInitializable
    {
        public GlobeRegionProvider(GlobeInfo globeInfo)
        {
            _globeInfo = globeInfo.AssertNotNull();
            _countriesLookup = new Dictionary<GlobeRegion, List<int>>();
        }

        public void Initialize()
        {
            for (var i = 0; i < _globeInfo.Tiles.Count; ++i)
            {
                var region = _globeInfo.Tiles[i].Region;
                // Add here passes a single index, not a list, so it resolves to an extension
                // method in scope and not to Dictionary's own Add.
                _countriesLookup.Add(region, i);
            }
        }

        public IReadOnlyList<int> GetCountriesOfRegion(GlobeRegion region)
        {
            if (_countriesLookup.TryGetValue(region, out var countries))
            {
                return countries;
            }

            // An unknown region is logged and gives a new empty list. Nothing is added to the map,
            // so every such call allocates again.
            Debug.LogError($"No country has {region}! Check if it's assigned on the globe prefab");

            return new List<int>();
        }

        /// <summary>
        /// Indexes Tiles directly, so an id outside 0..Count-1 throws.
        /// </summary>
        public GlobeRegion GetRegionByCountryId(int countryId) =>
            _globeInfo.Tiles[countryId].Region;

        private readonly GlobeInfo _globeInfo;
        private readonly Dictionary<GlobeRegion, List<int>> _countriesLookup;
    }
}
