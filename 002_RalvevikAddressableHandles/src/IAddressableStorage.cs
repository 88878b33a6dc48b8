/*
 * Lets callers request an asset handle for a reference, with success reported through the return
 * value.
 */
using UnityEngine.AddressableAssets;

namespace Ralvevik.AddressableHandles
{
    public interface IAddressableStorage<T> where T : UnityEngine.Object
    {
        bool TryGetAsset(AssetReference reference, out IAssetHandle<T> handle);
    }
}
