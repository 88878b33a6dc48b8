/*
 * Inspector-set visual for one weapon level: an addressable prefab reference and a sprite, both
 * exposed read-only.
 */
using UnityEngine;
using UnityEngine.AddressableAssets;

namespace Evdarel.Rockets.Data
{
    [System.Serializable]
    public struct RocketLevelVisual
    {
        [SerializeField] private AssetReferenceGameObject _prefabReferences;
        [SerializeField] private Sprite _sprite;

        public AssetReferenceGameObject PrefabReference => _prefabReferences;
        public Sprite Sprite => _sprite;
    }
}
