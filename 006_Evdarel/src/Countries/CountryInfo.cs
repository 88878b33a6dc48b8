/*
 * Scene component exposing a country's transform, arsenal locator, globe region, and the tile view
 * and mesh filter Zenject injects into it; on injection it also computes ChileFactor from the mesh
 * bounds.
 */
using Evdarel.Globe;
using JetBrains.Annotations;
using UnityEngine;
using Zenject;

namespace Evdarel.Countries
{
    public sealed class CountryInfo : MonoBehaviour, ICountryInfo
    {
        [SerializeField] private GlobeRegion _region;
        [SerializeField] private Transform _arsenalLocator;

        public Transform Transform => transform;
        public Transform ArsenalLocator => _arsenalLocator;
        public GameObject GameObject => gameObject;
        
        public TileView TileView { get; private set; }
        public MeshFilter MeshFilter { get; private set; }

        public float ChileFactor { get; private set; }

        public GlobeRegion Region => _region;

        [Inject]
        [UsedImplicitly]
        private void Init(TileView tileView, MeshFilter meshFilter)
        {
            TileView = tileView;
            MeshFilter = meshFilter;
            var size = MeshFilter.sharedMesh.bounds.size;
            // Divides the smaller of the bounds' y and z sizes by the larger and subtracts the
            // result from 1: sizes 2 and 8 give 1 - 0.25 = 0.75, and equal sizes give 0.
            ChileFactor = 1f - (size.y > size.z ? size.z / size.y : size.y / size.z);
        }

        [ContextMenu("Fix Locator")]
        public void AddLocator()
        {
            // Editor context-menu helper that picks the last direct child whose name contains PGB;
            // if no child matches, the locator keeps its current value.
            foreach (Transform child in transform)
            {
                if (child.name.Contains("PGB"))
                    _arsenalLocator = child;
            }
        }
    }
}
