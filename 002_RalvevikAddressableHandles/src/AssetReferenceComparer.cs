/*
 * Compares asset references by RuntimeKey rather than by object identity, so separate reference
 * objects for one asset count as one dictionary key.
 */
using System.Collections.Generic;
using UnityEngine.AddressableAssets;

namespace Ralvevik.AddressableHandles
{
    public class AssetReferenceComparer : IEqualityComparer<AssetReference>
    {
        public bool Equals(AssetReference assetX, AssetReference assetY)
        {
            // Two nulls are equal and one null is unequal; GetHashCode has no null check.
            if (assetX is null && assetY is null)
                return true;

            if (assetX is null || assetY is null)
                return false;
            
            return assetX.RuntimeKey.Equals(assetY.RuntimeKey);
        }

        public int GetHashCode(AssetReference asset)
        {
            return asset.RuntimeKey.GetHashCode();
        }
    }
}
