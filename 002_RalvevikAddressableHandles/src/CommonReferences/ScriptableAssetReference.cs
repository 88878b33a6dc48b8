/*
 * A serializable asset reference that accepts only ScriptableObject assets and is built from a
 * GUID.
 */
using System;
using UnityEngine;
using UnityEngine.AddressableAssets;

namespace Ralvevik.AddressableHandles.CommonReferences
{
    [Serializable]
    public sealed class ScriptableAssetReference : AssetReferenceT<ScriptableObject>
    {
        public ScriptableAssetReference(string guid) : base(guid)
        {
        }
    }
}
